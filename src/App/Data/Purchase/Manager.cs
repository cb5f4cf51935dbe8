/*
 * Abstract base for in-app purchasing: subclasses implement store queries, purchases, consumption
 * and restores, while results reach callers through the public callback fields and the register
 * methods. The billingSupported flag starts true.
 */
using UnityEngine;
using System.Collections.Generic;

namespace App.Data.Purchase
{
	public abstract class Manager
	{		
		/// <summary>
		/// One generic delegate shape serves every result, with T as the response or transaction
		/// type.
		/// </summary>
		public delegate void Callback<T>( T response );
	
		public bool       billingSupported                         = true;
		/// <summary>
		/// Each callback defaults to an empty lambda, so the field is non-null until a caller
		/// assigns a handler.
		/// </summary>
		public Callback<ProductListResponse>             productListRequestCallback               = (ProductListResponse a) => {};
		public Callback<ProductPurchaseResponse>         productPurchaseCallback                  = (ProductPurchaseResponse a) => {};
		public Callback<RestoreTransactionResponse>      restoreTransactionCallback               = (RestoreTransactionResponse a) => {};
		public Callback<Transaction>                     proceedNotConsumedPurchasesCallback      = (Transaction a) => {};

		public abstract bool canMakePayments();
		public abstract void GetProductData(List<string> productIdentifiers, Callback<ProductListResponse> callback);
		public abstract void purchase(string productIdentifier);
		public abstract void ConsumeProduct(string productIdentifier);	

		/// <summary>
		/// These three hooks mirror Unity's lifecycle message names.
		/// </summary>
		public abstract void OnEnable();
		public abstract void OnDisable();
		public abstract void OnApplicationQuit();
		public abstract void RegisterInAppPurchaseCompletedCallback(Callback<ProductPurchaseResponse> cb);
		public abstract void RegisterProceedNotConsumedPurchasesCallback(Callback<Transaction> callback);		
		public abstract void RestoreCompletedTransactions(Callback<RestoreTransactionResponse> cb);
	}
}
