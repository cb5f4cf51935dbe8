/*
 * Plain data for one purchasable shop item: ids, ticket amount and price fields.
 */
namespace App.Model
{
	public class ShopItem : AppModel
	{
		public ShopItem ()
		{
		}

		public int shop_item_id;
		public string shop_item_name;
		public string product_id;
		public int ticket;
		public float price;
		public string unit;
		public int price_yen;
	}
}
