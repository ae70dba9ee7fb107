/*
 * Base for the presenters the tops window uses to track the selected player slot, localize text,
 * handle empty categories and visit players. Setting selectedSlot to a different value raises
 * OnNewSlotSelected with the new slot; setting the same value does nothing.
 */
using GarlaRo.Tops.Logic;
using System;

namespace GarlaRo.Tops.Interface
{
	public abstract class TIBaseCategoryPresenter
	{
		TISlotData							mSelectedSlot;
		TLCategoryDesc						mCategoryDesc;
		
		public event Action<TISlotData>		OnNewSlotSelected;
		
		public TLCategoryDesc categoryDesc
		{
			get { return mCategoryDesc; }
			set { mCategoryDesc = value; }
		}
		
		
		public TISlotData  selectedSlot
		{
			get
			{
				return mSelectedSlot;
			}
			
			set
			{
				if (mSelectedSlot == value)
				{
					return;
				}
				
				mSelectedSlot = value;
				SaveCalls.Call(OnNewSlotSelected, mSelectedSlot);
			}
		}
		
	    public bool showDeltaView { get; set; }
		
		public abstract Player	user { get;	}
		
		public void Reset()
		{
			// Raises OnNewSlotSelected with null only if a slot was selected.
			selectedSlot = null;
		}
		
		#region abstract methods
		
		public abstract string LocalizeTime(int seconds);
		
		public abstract string LocalizePlayers(int playerNum);
		
		public abstract void OnEmptyCategoryClick(TLCategoryPair categoryPair);

		public abstract void VisitPlayer(TLPlayer player);

		#endregion
	}
}
