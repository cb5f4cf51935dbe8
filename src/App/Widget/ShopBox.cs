using UnityEngine;
using WeldaNex;

using App.Data;
using App.Data.Purchase;
using App.Model;

namespace App.Widget
{
	/// <summary>
	/// The ticket shop. A finished purchase goes to the owner as OnBuyItemFinished(result) and then
	/// to the callback; closing the box is left to them.
	/// </summary>
	public class ShopBox : SingletonWidget<ShopBox>
	{
		public UIGrid grid;
		public GameObject shopItemPrefab;

		GameObject owner;
		System.Action<BuyShopItemResult> callback;

		/// <summary>
		/// Without a list, the items are fetched from the server.
		/// </summary>
		public void Show(GameObject owner_, ShopItemList shopItemList = null, System.Action<BuyShopItemResult> callback_ = null)
		{
			owner = owner_;
			callback = callback_;
			gameObject.SetActive(true);

			if(shopItemList != null)
			{
				ShowItems(shopItemList);
				return;
			}
			RenvavoAPI.Instance.GetShopItemList(response => {
				Loading.Close();
				if(response.Success)
				{
					ShowItems((ShopItemList)response);
				}
				else
				{
					MessageBox.ShowError(response, null);
				}
			}, false, true);
		}

		public void Close()
		{
			gameObject.SetActive(false);
		}

		void ShowItems(ShopItemList shopItemList)
		{
			grid.transform.RemoveChildren();

			if(shopItemList.Empty)
			{
				return;
			}
			foreach(var shopItem in shopItemList.shopItems)
			{
				var obj = Object.Instantiate(shopItemPrefab) as GameObject;
				var item = obj.GetComponent<ShopListItemView>();
				item.Initialize(shopItem, this);
				grid.transform.AddChild(obj);
			}
			grid.Reposition();
		}

		public void Buy(ShopItem shopItem)
		{
			RenvavoInAppPurchase.Instance.Buy(shopItem, (result, bought) => {
				if(!result.Success)
				{
					Loading.Close();
					// The message says why: the store's reason or the server's.
					MessageBox.ShowError(string.Format(Localization.Get("purchase_failed"), result.Message), result.ErrorHandleType, null);
					return;
				}
				// Some owners take no argument; they are called without it. Their reload of the user
				// closes the loading overlay.
				if(owner != null)
					owner.SendMessage("OnBuyItemFinished", bought, SendMessageOptions.DontRequireReceiver);
				if(callback != null)
					callback(bought);
			});
		}
	}
}
