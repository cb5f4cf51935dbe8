/*
 * Rebuilds the gift grid from a message list and wires each item to the shared event handler.
 */
using UnityEngine;
using App.Model;
using WeldaNex;

namespace App.Widget
{
	public class GiftListView : SingletonWidget<GiftListView>
	{
		public GameObject eventHandler;
		public UIGrid grid;
		public GameObject giftItemPrefab;


		public void Initialize(App.Model.MessageList messageList)
		{
			grid.transform.RemoveChildren();
			
			if(messageList.messages==null)
			{
				return;
			}
			
			foreach(var message in messageList.messages){
				// A message is kept when it is Openable or NoGift; messages with neither are
				// skipped.
				if(!message.Openable && !message.NoGift)
				{
					continue;
				}

				var obj = Object.Instantiate(giftItemPrefab) as GameObject;
				var item = obj.GetComponent<GiftListItemView>();

				item.Initialize(message, this.eventHandler);
				grid.transform.AddChild(obj);
			}
			grid.Reposition();
		}
	}
}
