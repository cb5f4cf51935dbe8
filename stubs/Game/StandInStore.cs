// Stand-in for the app store's purchase plugin (store not rebuilt): it answers unpaid, so a purchase fails with a "not paid" response and nothing is restored. Only a test's own `StandInStore.PayForTests = true` makes a purchase succeed, with a fake receipt.
using System.Collections.Generic;

namespace App.Data.Purchase
{
	public class StandInStore : Manager
	{
		// Set by tests only.
		public static bool PayForTests;

		// Paid (only ever with PayForTests) and not yet consumed.
		readonly List<Transaction> notConsumed = new List<Transaction>();
		int receiptCount;

		public override bool canMakePayments()
		{
			return true;
		}

		public override void GetProductData(List<string> productIdentifiers, Callback<ProductListResponse> callback)
		{
		}

		public override void purchase(string productIdentifier)
		{
			if(!PayForTests)
			{
				productPurchaseCallback(new ProductPurchaseResponse { productId = productIdentifier, error = "not paid" });
				return;
			}
			var transaction = new Transaction { productId = productIdentifier, receipt = "standin-receipt-" + (++receiptCount) };
			notConsumed.Add(transaction);
			productPurchaseCallback(new ProductPurchaseResponse { success = true, productId = productIdentifier, receipt = transaction.receipt });
		}

		public override void ConsumeProduct(string productIdentifier)
		{
			int index = notConsumed.FindIndex(t => t.productId == productIdentifier);
			if(index >= 0)
				notConsumed.RemoveAt(index);
		}

		public override void OnEnable()
		{
		}

		public override void OnDisable()
		{
		}

		public override void OnApplicationQuit()
		{
		}

		public override void RegisterInAppPurchaseCompletedCallback(Callback<ProductPurchaseResponse> cb)
		{
			productPurchaseCallback = cb;
		}

		// Hands over at once every purchase still paid and not consumed.
		public override void RegisterProceedNotConsumedPurchasesCallback(Callback<Transaction> callback)
		{
			foreach(var transaction in notConsumed.ToArray())
				callback(transaction);
		}

		public override void RestoreCompletedTransactions(Callback<RestoreTransactionResponse> cb)
		{
			cb(new RestoreTransactionResponse());
		}
	}
}
