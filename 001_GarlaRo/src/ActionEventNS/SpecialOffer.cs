using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

namespace ActionEventNS
{
	/// <summary>
	/// A special offer: goods at a price until date_finish (seconds left) runs out. The price is
	/// gold, or cents paid through the store (params realMoney); the store's product is the offer's
	/// name.
	/// </summary>
	public class SpecialOffer : ActionEvent, IGetRequestAnswer
	{
		private Utils.TimeMark mTimeMark;
		private string mName;
		private UserResource[] mGoods = new UserResource[0];
		private Transform mBuyFrom;
		private Action<bool> mOnBought;

		public override ActionEvent.E_Type id
		{
			get { return ActionEvent.E_Type.SpecialOffer; }
		}

		public bool isRealMoney { get; private set; }

		/// <summary>
		/// The price before the discount.
		/// </summary>
		public int fakePrice { get; private set; }

		public int realPrice { get; private set; }

		public override bool HasSales(UserResource.EType type)
		{
			return false;
		}

		public override int GetTime()
		{
			return mTimeMark == null ? 0 : mTimeMark.GetTimeToFinishAsInt();
		}

		public UserResource[] GetGoods()
		{
			return mGoods;
		}

		/// <summary>
		/// params: goods ([{type, value}]), price, fakePrice, realMoney.
		/// </summary>
		public override void Parse(JSONNode data)
		{
			base.Parse(data);
			mTimeMark = new Utils.TimeMark(data["date_finish"].AsInt);
			mName = data["name"].Value;
			JSONNode p = data["params"];
			isRealMoney = p["realMoney"].AsBool;
			realPrice = p["price"].AsInt;
			fakePrice = p["fakePrice"].AsInt;
			JSONNode goods = p["goods"];
			mGoods = new UserResource[goods.Count];
			for (int i = 0; i < mGoods.Length; i++)
			{
				mGoods[i] = new UserResource(UserResource.FindType(goods[i]["type"].Value), goods[i]["value"].Value);
			}
		}

		/// <summary>
		/// Gold goes through the server, once the player has it (else NotEnoughMoney opens); real
		/// money is paid in the store first and the server then gives the goods for the store's
		/// receipt. a_onDone tells whether the goods came.
		/// </summary>
		public void BuySpecialOffer(Transform a_from, Action<bool> a_onDone)
		{
			mBuyFrom = a_from;
			mOnBought = a_onDone;
			if (isRealMoney)
			{
				Billing.Store.Purchase(mName, OnStoreAnswer);
			}
			else if (Singleton<User>.instance.CheckMoney(realPrice, 0, BuyRequest(null), false))
			{
				SendBuy(null);
			}
		}

		private void OnStoreAnswer(bool a_paid, string a_receipt)
		{
			if (!a_paid)
			{
				SaveCalls.Call(mOnBought, false);
				return;
			}
			GameEventsDispatcher.DispatchPurchaseEvent("USD", realPrice / 100f);
			SendBuy(a_receipt);
		}

		private void SendBuy(string a_receipt)
		{
			RequestBehaviour requests = SingletonBehaviour<RequestBehaviour>.instance;
			requests.SetHandler(RequestBehaviour.Requests.buySpecialOffer, OnBought);
			requests.SendSeveral(this, BuyRequest(a_receipt));
		}

		private RequestFormat BuyRequest(string a_receipt)
		{
			return new RequestFormat(RequestBehaviour.Requests.buySpecialOffer, new object[] { "name", mName, "receipt", a_receipt });
		}

		/// <summary>
		/// The goods (and the gold price) fly to the top panel; the answer brings the resources.
		/// </summary>
		private void OnBought(JSONNode a_answer)
		{
			List<UserResource> changes = new List<UserResource>(mGoods);
			if (!isRealMoney)
			{
				changes.Add(new UserResource(UserResource.EType.Gold, (-realPrice).ToString()));
			}
			TopPanelChangeAnimHelper.AnimUserResources(mBuyFrom.position, changes.ToArray(), null, false);
			Singleton<User>.instance.ParseResources(a_answer["body"]);
		}

		void IGetRequestAnswer.HandleAnswer(RequestBehaviour.Requests[] requests, int errorCode)
		{
			SaveCalls.Call(mOnBought, errorCode == 0);
		}

		bool IGetRequestAnswer.isDestroyable
		{
			get { return false; }
		}
	}
}
