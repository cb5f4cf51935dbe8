using UnityEngine;
using System;

using App.Model;

namespace App.Data.Purchase
{
	/// <summary>
	/// Buys shop items: the store takes the payment, the server is given the receipt and adds the
	/// tickets, and only then is the purchase consumed at the store. Lives across scenes.
	/// </summary>
	public class RenvavoInAppPurchase : MonoBehaviour
	{
		public static RenvavoInAppPurchase Instance
		{
			get
			{
				return SingletonHelper<RenvavoInAppPurchase>.GetInstance(true, true);
			}
		}

		/// <summary>
		/// Runs after every purchase the server answered or the store refused, retries included.
		/// </summary>
		public Action<AsyncResult> buyItemCompletedCallback;

		Manager manager = new StandInStore();
		Action<AsyncResult, BuyShopItemResult> buyCallback;

		void Awake()
		{
			manager.RegisterInAppPurchaseCompletedCallback(OnPurchased);
		}

		void OnEnable()
		{
			manager.OnEnable();
		}

		void OnDisable()
		{
			manager.OnDisable();
		}

		void OnApplicationQuit()
		{
			manager.OnApplicationQuit();
		}

		/// <summary>
		/// On success the callback gets the server's BuyShopItemResult. When the store refused the
		/// payment, the result's Message holds the store's reason.
		/// </summary>
		public void Buy(ShopItem item, Action<AsyncResult, BuyShopItemResult> callback)
		{
			buyCallback = callback;
			manager.purchase(item.product_id);
		}

		void OnPurchased(ProductPurchaseResponse response)
		{
			if(response.success)
			{
				SendReceipt(response.productId, response.receipt, buyCallback);
			}
			else
			{
				Finish(new AsyncResult(ErrorCode.InvalidRequest, ErrorHandleType.Interruption, response.error), null, buyCallback);
			}
		}

		// A purchase the server did not take stays unconsumed at the store, so the next start sends
		// it again (RetryUnfinishedBuyShopItem).
		void SendReceipt(string productId, string receipt, Action<AsyncResult, BuyShopItemResult> callback)
		{
			RenvavoAPI.Instance.BuyShopItem(response => {
				if(response.Success)
				{
					manager.ConsumeProduct(productId);
				}
				Finish(new AsyncResult(response), response as BuyShopItemResult, callback);
			}, productId, receipt, true);
		}

		void Finish(AsyncResult result, BuyShopItemResult bought, Action<AsyncResult, BuyShopItemResult> callback)
		{
			if(callback != null)
				callback(result, bought);
			if(buyItemCompletedCallback != null)
				buyItemCompletedCallback(result);
		}

		/// <summary>
		/// Sends the server the purchases that were paid but never reached it (the app stopped in
		/// between), for items the shop still sells.
		/// </summary>
		public void RetryUnfinishedBuyShopItem(ShopItemList shopItemList)
		{
			manager.RegisterProceedNotConsumedPurchasesCallback(transaction => {
				if(shopItemList.GetByProductId(transaction.productId) != null)
					SendReceipt(transaction.productId, transaction.receipt, null);
			});
		}

		/// <summary>
		/// Consumes what the store still reports as completed, then runs onFinished.
		/// </summary>
		public void RetryConsumeTransactions(Action onFinished)
		{
			manager.RestoreCompletedTransactions(response => {
				foreach(var transaction in response.transactions)
					manager.ConsumeProduct(transaction.productId);
				onFinished();
			});
		}
	}
}
