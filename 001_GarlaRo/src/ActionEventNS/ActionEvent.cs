/*
 * Abstract base for timed promo actions. Each subclass reports its type, remaining time and sales
 * per resource type. Parse reads an optional displayAlways flag from the "params" object, and
 * Update passes GetTime() to OnUpdate subscribers through SaveCalls.Call.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using System;
using SimpleJSON;

namespace ActionEventNS
{
	public abstract class ActionEvent
	{
		public enum   E_Type
		{
			OnePlusOne = 0
			,SpecialOffer
			,ItemPacks
			,OurGamesAds
		}

		public abstract ActionEvent.E_Type	id
		{
			get;
		}

		public bool displayAlways
		{
			get;
			private set;
		}

		public event Action<int> OnUpdate;

		public ActionEvent()
		{
			// Reset is virtual, so an override in a subclass runs here before that subclass's
			// constructor body.
			Reset();
		}

		public void Update()
		{
			SaveCalls.Call(OnUpdate, GetTime ());
		}

		public abstract bool HasSales( UserResource.EType type );
		public abstract int GetTime();

		public virtual bool canShow
		{
			get
			{
				return true;
			}
		}

		public virtual void OnActionShowed()
		{
		}

		public virtual void  Parse(JSONNode data)
		{
			JSONNode jsonParams;
			if (JsonUtils.TryGetValue(data["params"], "displayAlways", out jsonParams))
			{
				displayAlways = jsonParams.AsBool;
			}
		}

		protected virtual void Reset()
		{
			displayAlways = false;
		}
	}

}
