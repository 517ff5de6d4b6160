/*
 * Describes one regular item pack for sale and buys it. The pack holds a price, a name, a
 * description, contained items, currency gets and paids, and time and quantity limit fields.
 * BuyPack sends the pack's Id and Price together with the user's ids, session, token and secret
 * key, logs the outcome, and passes the typed response to the optional callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Renvetra.Onyx.Unity.Object;
using Renvetra.Onyx.Core.Messages.Responses;
using Renvetra.Onyx.Market.Core.Responses;
using Renvetra.Onyx.Market.Core.Responses.Data;
using Renvetra.Onyx.Central.Core.Requests.Central.Market;

namespace Renvetra.Onyx.Unity.Object
{
	[Serializable]
	public class ItemPackRegObject
	{
		public string  Id;
		public int     Price;

		public string  Name;
		public string  Desc;

		public List<ContainedItems>      	ContainedItem;
		public List<CurrencyGets>			ContainedCurrencyGet;
		public List<CurrencyPaids>			ContainedPaid;
		public bool     IsTimeLimited;
		public DateTime StartTime;
		public DateTime EndTime;
		public int      QtyLimit;

		public ItemPackRegObject()
		{

		}

		public void BuyPack(Action<UserRegularPackBoughtResponse> callback)
		{
			BuyRegularPackRequest request = new BuyRegularPackRequest();
			request.OnComplete += delegate(UserRegularPackBoughtResponse response)
			{
				if (response.ErrorCode == 0)
				{
					Debug.Log("Buy pack success");
				}
				else
				{
					Debug.Log(string.Format("Buy pack failed: {0}", response.ErrorCode));
				}

				if (callback != null) { callback(response); }
			};
			// In this request the session and token come before the secret key, an order unlike
			// the currency requests. The ids must parse as longs or the call throws before
			// sending.
			request.SendRequest(long.Parse(OnyxManager.Instance.GameId), 
				long.Parse(OnyxManager.Instance.User.Profile.UserId), 
				OnyxManager.Instance.SessionId, 
				OnyxManager.Instance._tokenStr, 
				Core.Config.SecretKey,
				Id,
				Price
			);
		}
	}
}
