/*
 * Fills one offer slot with an item's icon, amount and description, and keeps its particles drawn
 * above a given sorting order.
 */
using UnityEngine;

namespace CalendarEvent
{
	public class SpecialOfferSlot : MonoBehaviour 
	{
		public UILabel ammoLabel;
		public ResourceIconDrawer iconDrawer;
		public GameObject exclusiveSign;
		public ParticleSystem[] particles;
		public UILabel descriptionLabel;
		public UISprite background;
		
		protected Vector3 mItemIconScale = new Vector3( 200, 200, 1 );
		protected Vector3 mBuffIconScale = new Vector3( 125, 125, 1 );
		protected Vector3 mIconHolderScale = new Vector3( 1, 1, 1 );
		
		
		public void Show( UserResource offerItem, bool exclusive )
		{
			exclusiveSign.SetActive( exclusive );
			
			iconDrawer.ShowData( offerItem, 20 );
			
			float delta = offerItem.delta;
			string deltaPow = string.Empty;
			// Divides by 1000 while the amount is above 1000, adding a K each time: 1500 shows
			// "1.5 K" and 2500000 shows "2.5 KK", while exactly 1000 stays "1000".
			while (delta > 1000)
			{
				delta /= 1000;
				deltaPow += "K";
			}
			
			// Silver and gold show a bare amount; other types get an "x" prefix, such as "x3 "
			// with a trailing space when there is no suffix.
			if(offerItem.type == UserResource.EType.Silver || offerItem.type == UserResource.EType.Gold)
				ammoLabel.text = delta + " " + deltaPow;
			else
				ammoLabel.text = "x" + delta + " " + deltaPow;
			
			// specify description label text
			switch (offerItem.type) {
				
			case UserResource.EType.Item:
				// The value must parse as an integer item id, or int.Parse throws.
				Item item = Shop.Instance.GetItemById(int.Parse(offerItem.value));
				descriptionLabel.text = item.label;
				break;
				
			case UserResource.EType.Gold:
				descriptionLabel.text = Singleton<FCLocalization>.instance.GetStr("ET_SO_GOLD");
				break;
				
			case UserResource.EType.Silver:
				descriptionLabel.text = Singleton<FCLocalization>.instance.GetStr("ET_SO_SILVER");
				break;
				
			case UserResource.EType.Tickets:
				descriptionLabel.text = Singleton<FCLocalization>.instance.GetStr("ET_SO_TICKETS");
				break;
				
			case UserResource.EType.WheelSpins:
				descriptionLabel.text = Singleton<FCLocalization>.instance.GetStr("ET_SO_WHEEL_SPINS");
				break;
				
			default:
				descriptionLabel.text = string.Empty;
				break;
			}
		}
		
		
		

		
		public void UpdateParticles( int sortingOrder )
		{
			for ( int i = 0; i < particles.Length; ++i )
			{
				// Set one above the given order, so the particles render over anything that uses
				// sortingOrder itself.
				particles[i].GetComponent<Renderer>().sortingOrder = sortingOrder + 1;
			}
		}
		

	}
	
}
