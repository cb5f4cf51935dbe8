namespace App.Data.Purchase
{
	/// <summary>
	/// The store's answer to a purchase: the receipt when paid, the store's reason when not.
	/// </summary>
	public class ProductPurchaseResponse
	{
		public bool success;
		public string productId;
		public string receipt;
		public string error;
	}
}
