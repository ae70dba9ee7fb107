/*
 * Turns TopReward server events into award windows. Each valid new event is recorded as active,
 * queued, and followed by a topsGetById request. Each reply dequeues the oldest queued event, so
 * replies pair with events in the order the requests were sent. An event stays active until its
 * reward is collected; it is then removed and topsReceiveReward is sent. Init must run first,
 * because it creates both collections.
 */
using Event;
using SimpleJSON;
using System;
using UnityEngine;
using System.Collections.Generic;
using GarlaRo.Tops.Logic;

namespace GarlaRo.Tops.Game
{
	public static class TGRewardEventManager
	{
		const string							EVENT_REWARD_NAME = "TopReward";
		
		static Queue<TGRewardEvent>				_sRequestQueue;
		static HashSet<TGRewardEvent>			_sActiveEvents; //equals and hashcode overriden
		
		public static void Init()
		{
			_sActiveEvents = new HashSet<TGRewardEvent>();
			_sRequestQueue = new Queue<TGRewardEvent>();
			
			SingletonBehaviour<RequestBehaviour>.instance.eventParser.SetListener(EVENT_REWARD_NAME, ParseTopRewardEvent);
			SingletonBehaviour<RequestBehaviour>.instance.SetHandler(RequestBehaviour.Requests.topsGetById, HandleTopGetByID);
		}
		
		public static void Reset()
		{
			_sRequestQueue.Clear();
			_sActiveEvents.Clear();
		}
		
		static void ParseTopRewardEvent(JSONNode jsonData)
		{
			TGRewardEvent rewardEvent = new TGRewardEvent(OnGetReward);
			bool isValid = rewardEvent.Parse(jsonData);
			if (!isValid)
			{
				return;
			}
			
			// An event equal by id and place to one still awaiting its reply, or still
			// uncollected, is ignored.
			if (_sRequestQueue.Contains(rewardEvent) || _sActiveEvents.Contains(rewardEvent))
			{
				return;	
			}
			
			_sActiveEvents.Add(rewardEvent);
			_sRequestQueue.Enqueue(rewardEvent);
			// The id is sent as a JSON string, so abc is sent as "abc" with the quotes.
			string eventIdJson = string.Format("\"{0}\"", rewardEvent.id);
			SingletonBehaviour<RequestBehaviour>.instance.SendMinorReadyRequest(RequestBehaviour.Requests.topsGetById, eventIdJson);
			
		}

		
		static void HandleTopGetByID(JSONNode json)
		{
			if (_sRequestQueue.Count == 0) //wait when ParseTopRewardEvent corresponding to this request will be executed.
			{
				return;
			}
			
			var rewardEvent = _sRequestQueue.Dequeue();
			rewardEvent.OnGetTopInfo(json);
		}
		
		static void OnGetReward(TGRewardEvent rewardEvent)
		{
			bool isRemoved = _sActiveEvents.Remove(rewardEvent);
			SingletonBehaviour<RequestBehaviour>.instance.Send(RequestBehaviour.Requests.topsReceiveReward);
		}
	}
}
