namespace App.Data.Purchase
{
	/// <summary>
	/// The store's product data. The shop prices its items from the server's list, so the game
	/// never asks for it and reads nothing from it.
	/// </summary>
	public class ProductListResponse
	{
	}
}
