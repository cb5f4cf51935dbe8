/*
 * Holds the server's reply to a shop purchase; CreateNew builds one from a finished WWW request.
 */
using UnityEngine;

namespace App.Model
{
	public class BuyShopItemResult : APIResponse
	{
		public BuyShopItemResult()
		{
		}

		/// <summary>
		/// Tickets after the purchase.
		/// </summary>
		public int ticket;

		public override APIResponse CreateNew (WWW www)
		{
			// The shared APIResponse mapper fills the fields from the request's response.
			return APIResponse.Create<BuyShopItemResult>(www);
		}
	}
}
