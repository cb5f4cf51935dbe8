namespace App.Data.Purchase
{
	/// <summary>
	/// A paid purchase the store still holds.
	/// </summary>
	public class Transaction
	{
		public string productId;
		public string receipt;
	}
}
