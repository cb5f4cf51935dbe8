using System.Linq;
using UnityEngine;
using App.Model;

namespace App.Data
{
	/// <summary>
	/// The game's API calls. Where a call takes two trailing bools, the first lets a cached answer
	/// stand in for the request; the last one always shows Loading while the call runs.
	/// </summary>
	public class RenvavoAPI : GameAPI
	{
		public static RenvavoAPI Instance
		{
			get
			{
				return SingletonHelper<RenvavoAPI>.GetInstance(true, true);
			}
		}

		/// <summary>
		/// Creates the user. Like Login, it keeps the session id of the answer in Session.
		/// </summary>
		public void Register(Callback callback, Language language, string deviceToken, bool showLoading)
		{
			StartSession("register", callback, language, deviceToken, showLoading);
		}

		public void Login(Callback callback, Language language, string deviceToken, bool showLoading)
		{
			StartSession("login", callback, language, deviceToken, showLoading);
		}

		void StartSession(string route, Callback callback, Language language, string deviceToken, bool showLoading)
		{
			WWWForm form = CreateForm();
			form.AddField("language", (int)language);
			form.AddField("device_token", deviceToken);
			Request(route, form, new LoginResult(), response => {
				if (response.Success)
				{
					Session.ID = ((LoginResult)response).session_id;
				}
				callback(response);
			}, false, showLoading);
		}

		public void GetAppUpdateInfo(Callback callback, bool showLoading)
		{
			WWWForm form = CreateForm();
			form.AddField("app_version", BaseConfig.AppVersion);
			Request("app_update_info", form, new AppUpdateInfo(), callback, false, showLoading);
		}

		public void GetUser(Callback callback, bool useCache, bool showLoading)
		{
			Request("user", CreateForm(), new User(), callback, useCache, showLoading);
		}

		public void GetShopItemList(Callback callback, bool useCache, bool showLoading)
		{
			Request("shop_items", CreateForm(), new ShopItemList(), callback, useCache, showLoading);
		}

		public void GetMessageList(Callback callback, bool useCache, bool showLoading)
		{
			Request("messages", CreateForm(), new MessageList(), callback, useCache, showLoading);
		}

		/// <summary>
		/// Receives the message's gift; an already received one answers InvalidRequest.
		/// </summary>
		public void GetMessageDetail(Callback callback, int messageId, bool useCache, bool showLoading)
		{
			WWWForm form = CreateForm();
			form.AddField("message_id", messageId);
			Request("message_detail", form, new MessageDetail(), callback, useCache, showLoading, messageId.ToString());
		}

		/// <summary>
		/// Receives every openable message of the list at once.
		/// </summary>
		public void OpenMessages(MessageList messageList, Callback callback)
		{
			var ids = (messageList.messages ?? new Message[0]).Where(m => m.Openable).Select(m => m.message_id.ToString());
			WWWForm form = CreateForm();
			form.AddField("message_ids", string.Join(",", ids.ToArray()));
			Request("open_messages", form, new APIResponse(), callback, false, true);
		}

		public void GetDailyPanelList(Callback callback, bool useCache, bool showLoading)
		{
			Request("daily_panels", CreateForm(), new DailyPanelList(), callback, useCache, showLoading);
		}

		/// <summary>
		/// position is 1-based. useTicket false is the day's one free open (DailyPanel's random
		/// open); true spends the panel's consume_ticket.
		/// </summary>
		public void OpenDailyPanel(Callback callback, int pannel_id, int position, bool useTicket, bool showLoading)
		{
			WWWForm form = CreateForm();
			form.AddField("pannel_id", pannel_id);
			form.AddField("position_id", position);
			form.AddField("free", useTicket ? 0 : 1);
			Request("open_daily_panel", form, new OpenDailyPanelResult(), callback, false, showLoading);
		}

		public void GetStoryInfoList(Callback callback, bool useCache, bool showLoading)
		{
			Request("story_infos", CreateForm(), new StoryInfoList(), callback, useCache, showLoading);
		}

		public void GetScenarioStillList(Callback callback, bool useCache, bool showLoading)
		{
			Request("scenario_stills", CreateForm(), new ScenarioStillList(), callback, useCache, showLoading);
		}

		/// <summary>
		/// Spends the still's consume_ticket_save; an already saved still answers DataLocked.
		/// </summary>
		public void SaveScenarioStill(Callback callback, int still_id, bool showLoading)
		{
			WWWForm form = CreateForm();
			form.AddField("still_id", still_id);
			Request("save_scenario_still", form, new APIResponse(), callback, false, showLoading);
		}

		public void GetStoryStatus(Callback callback, int storyId, int chapterId, int sceneId, bool showLoading)
		{
			Request("story_status", SceneForm(storyId, chapterId, sceneId), new StoryStatus(), callback, false, showLoading);
		}

		/// <summary>
		/// Spends the scene's tickets and counts the play.
		/// </summary>
		public void PlayStory(Callback callback, int storyId, int chapterId, int sceneId, bool showLoading)
		{
			Request("play_story", SceneForm(storyId, chapterId, sceneId), new PlayStoryResult(), callback, false, showLoading);
		}

		WWWForm SceneForm(int storyId, int chapterId, int sceneId)
		{
			WWWForm form = CreateForm();
			form.AddField("story_id", storyId);
			form.AddField("chapter_id", chapterId);
			form.AddField("scene_id", sceneId);
			return form;
		}

		public void HelpHappyEnd(Callback callback, int storyId, int score, bool showLoading)
		{
			WWWForm form = CreateForm();
			form.AddField("story_id", storyId);
			form.AddField("score", score);
			Request("help_happy_end", form, new HelpHappyEndResult(), callback, false, showLoading);
		}

		/// <summary>
		/// Adds the tickets of a paid store purchase; the answer is a BuyShopItemResult.
		/// </summary>
		public void BuyShopItem(Callback callback, string productId, string receipt, bool showLoading)
		{
			WWWForm form = CreateForm();
			form.AddField("product_id", productId);
			form.AddField("receipt", receipt);
			Request("buy_shop_item", form, new BuyShopItemResult(), callback, false, showLoading);
		}
	}
}
