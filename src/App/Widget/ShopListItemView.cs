using UnityEngine;

using App.Model;

namespace App.Widget
{
	/// <summary>
	/// One item of the shop: its name, its tickets, its price, and a button that buys it.
	/// </summary>
	public class ShopListItemView : Widget
	{
		public UILabel nameLabel;
		public UILabel ticketLabel;
		public UILabel priceLabel;
		public UIButton buyButton;

		ShopItem shopItem;
		ShopBox shopBox;

		void Awake()
		{
			buyButton.onClick.Add(new EventDelegate(OnBuy));
		}

		public void Initialize(ShopItem shopItem_, ShopBox shopBox_)
		{
			shopItem = shopItem_;
			shopBox = shopBox_;
			nameLabel.text = shopItem.shop_item_name;
			ticketLabel.text = shopItem.ticket.ToString();
			// price and unit are the store's amount, e.g. "120 JPY".
			priceLabel.text = shopItem.price + " " + shopItem.unit;
		}

		void OnBuy()
		{
			shopBox.Buy(shopItem);
		}
	}
}
