/*
 * API response holding the shop item catalogue. It is built from web or JSON list responses and
 * cached under one key, ignoring the id. Lookups by shop item id or store product id return the
 * first match, or null when the array is null or nothing matches.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace App.Model
{
	public class ShopItemList : APIResponse
	{
		public ShopItem[] shopItems;
		public ShopItemList ()
		{
		}

		public ShopItemList (ShopItem[] items)
		{
			shopItems = items;
		}

		protected override string GetCacheKey ()
		{
			return "c_shop_item_list";
		}

		protected override void SetList (AppModel[] items)
		{
			// The array cast needs a runtime ShopItem[]; any other array type throws
			// InvalidCastException.
			shopItems = (ShopItem[])items;
		}

		public override APIResponse CreateNew (WWW www)
		{
			return APIResponse.CreateWithList<ShopItemList, ShopItem>(www);
		}

		public override APIResponse CreateNew (string jsonText)
		{
			return APIResponse.CreateWithList<ShopItemList, ShopItem>(jsonText);
		}

		public override APIResponse CreateFromCache (string id)
		{
			return APIResponse.CreateFromCache<ShopItemList>();
		}

		public ShopItem Get(int id)
		{
			if(shopItems == null)
			{
				return null;
			}

			IEnumerable<ShopItem> items = from n in shopItems where (n.shop_item_id == id) select n;
			if(items.Count() == 0)
			{
				return null;
			}

			return items.First();
		}

		public ShopItem GetByProductId(string productId)
		{
			if(shopItems == null)
			{
				return null;
			}

			// String == compares product ids ordinally and case-sensitively; a null productId
			// matches only items with a null product_id.
			IEnumerable<ShopItem> items = from n in shopItems where (n.product_id == productId) select n;
			if(items.Count() == 0)
			{
				return null;
			}

			return items.First();
		}

		public bool Empty
		{
			get
			{
				return (shopItems == null || shopItems.Length == 0);
			}
		}
	}
}
