/*
 * Holds one top-reward notification: the top id, the player's place and the reward list. Parse
 * fills it from the event JSON, and OnGetTopInfo turns the fetched top description into an award
 * window. That window's button leads back through OnGetReward to the callback given at
 * construction.
 */
using Event;
using GarlaRo.Tops.Interface.Award;
using SimpleJSON;
using System;
using UnityEngine;
using System.Collections.Generic;
using GarlaRo.Tops.Logic;

namespace GarlaRo.Tops.Game
{
	public class TGRewardEvent
	{
		string 							_id;
		List<UserResource> 				_reward;
		int 							_place;
		Action<TGRewardEvent>			_onGetRewardCallback;
		
		public TGRewardEvent(Action<TGRewardEvent> onGetRewardCallback)
		{
			_onGetRewardCallback = onGetRewardCallback;
		}
		
		public string id
		{
			get { return _id;}
		}

		public bool Parse(JSONNode jsonData)
		{
			this._id = jsonData["top"].Value;
			// An id rejected by IsEmptyOrZero, or a place below 1, makes the event invalid, and
			// the manager then drops it.
			if (_id.IsEmptyOrZero())
			{
				return false;
			}

			this._place = jsonData["place"].AsInt;
			if (_place <= 0)
			{
				return false;
			}

			this._reward = UserResource.ParseKeyValuePairs(jsonData["reward"].AsObject);
			return true;
		}
		
		public void OnGetTopInfo(JSONNode json)
		{
			TLCategoryDesc catDesc = TGDataManager.ParseCatDescription(json["body"]);
			if (catDesc == null)
			{
				return;
			}
			
			// A missing reward list is passed on as a null array, which the window treats as no
			// reward.
			UserResource[] reward = (this._reward != null) ? this._reward.ToArray() : null;
			var info = new TIAwardWinInfo(_place, reward, catDesc.title, OnGetReward);
			Singleton<winSystem.WinManager>.instance.ShowWindow(info);
		}
		
		void OnGetReward()
		{
			SaveCalls.Call(_onGetRewardCallback, this);
		}
		
		/// <summary>
		/// Equality uses only id and place, so two notifications for the same top and place count
		/// as one in the manager's queue and set.
		/// </summary>
		public override int GetHashCode ()
		{
			return _id.GetHashCode() ^ _place.GetHashCode();
		}
		
		public override bool Equals (object obj)
		{
			TGRewardEvent t = obj as TGRewardEvent;
			if (t == null)
			{
				return false;
			}
			
			return this._id.Equals(t._id) && this._place.Equals(t._place);
		}
	}
}
