using System;
using System.Collections.Generic;
using UnityEngine;

namespace botDrawerSystem
{
	/// <summary>
	/// Draws a player: one sprite for each art part of the clothes and body parts they wear. It is
	/// in progress until every part is drawn, then raises onLoaded.
	/// </summary>
	public class PlayerBotDrawer : MonoBehaviour, ILoadable
	{
		public tk2dSprite partPrefab;

		public event Action<ILoadable> onLoaded;

		private List<tk2dBaseSprite> mParts = new List<tk2dBaseSprite>();
		private int mWaiting;

		public Player bindedPlayer { get; private set; }

		public bool inProgress
		{
			get { return mWaiting > 0; }
		}

		/// <summary>
		/// Drops the parts of the player drawn before, even those still loading.
		/// </summary>
		public void BindPlayer(Player a_player)
		{
			bindedPlayer = a_player;
			foreach (tk2dBaseSprite part in mParts)
			{
				CollectionManager.CancelSprite(part);
				Destroy(part.gameObject);
			}
			mParts.Clear();
			List<string> clips = new List<string>();
			List<Item> items = a_player.GetEquipedClothes();
			items.AddRange(a_player.GetEquipedOrgans());
			foreach (Item item in items)
			{
				for (int i = 0; item.resourse.HasParts() && i < item.resourse.parts.Length; i++)
				{
					if (!string.IsNullOrEmpty(item.resourse.parts[i].clip))
					{
						clips.Add(item.resourse.parts[i].clip);
					}
				}
			}
			mWaiting = clips.Count;
			foreach (string clip in clips)
			{
				tk2dSprite part = gameObject.AddChild(partPrefab, false, true);
				mParts.Add(part);
				CollectionManager.DrawImage(part, clip, OnPartDrawn);
			}
		}

		private void OnPartDrawn(tk2dBaseSprite a_part)
		{
			if (!mParts.Contains(a_part) || --mWaiting > 0)
			{
				return;
			}
			SaveCalls.Call(onLoaded, (ILoadable)this);
		}
	}
}
