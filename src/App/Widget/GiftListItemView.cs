/*
 * Displays one gift message with its expiry date and forwards the open action to a handler
 * GameObject.
 */
using UnityEngine;
using App.Model;
using WeldaNex;

namespace App.Widget
{
	public class GiftListItemView : Widget
	{
		public UILabel titleLabel;
		public UILabel bodyLabel;
		public UILabel expDateYearLabel;
		public UILabel expDateMonthLabel;
		public UILabel expDateDayLabel;
		public UILabel expDateHourLabel;
		public UILabel expDateMinuteLabel;
		public GameObject expDateParent;
		public UIButton openButton;
		private App.Model.Message message;
		private GameObject eventHandler;

		public void Initialize(App.Model.Message message_, GameObject eventHandler_)
		{
			this.eventHandler = eventHandler_;
			this.message = message_;
			titleLabel.text = message.message_title;
			bodyLabel.text = message.message_body;
			// expire_time is shifted by 32400 seconds (nine hours) before conversion; the fields
			// below are zero-padded, e.g. month 3 shows as "03".
			var date = DateTimeUtil.FromUnixTime(this.message.expire_time + 32400L);
			expDateYearLabel.text = date.Year.ToString();
			expDateMonthLabel.text = date.Month.ToString("00");
			expDateDayLabel.text = date.Day.ToString("00");
			expDateHourLabel.text = date.Hour.ToString("00");
			expDateMinuteLabel.text = date.Minute.ToString("00");

			// A message that cannot be opened shows neither the open button nor the expiry date.
			if(message.Openable == false)
			{
				openButton.gameObject.SetActive(false);
				expDateParent.SetActive(false);
			}
		}
		
		public void OpenGift()
		{
			if(eventHandler != null){
				// DontRequireReceiver keeps SendMessage from logging an error when no OnOpenGift
				// method exists on the handler.
				eventHandler.SendMessage("OnOpenGift", message, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
