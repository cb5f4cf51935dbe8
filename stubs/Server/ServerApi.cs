// Stand-in for the game's server (not rebuilt): one route a RenvavoAPI call, answers computed from ServerState.
// Every answer is a JSON object with error_code/error_type/error_message (HTTP 200 also for errors).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using LitJson;

namespace StandIn
{
	// Values as App.Data.ErrorCode and App.Data.ErrorHandleType (the server has no reference to the game).
	public enum ApiErrorCode { None = 0, InvalidRequest = 2, DataLocked = 3, SessionError = 5, NotEnoughTicket = 6 }
	public enum ApiErrorType { Fatal = 0, Interruption = 1 }

	public class ApiException : Exception
	{
		public ApiErrorCode Code;
		public ApiErrorType Type;

		public ApiException(ApiErrorCode code, ApiErrorType type, string message) : base(message)
		{
			Code = code;
			Type = type;
		}
	}

	public static class ServerApi
	{
		// The caller holds the state's lock.
		public static string Handle(ServerState state, string route, NameValueCollection args)
		{
			var answer = new Dictionary<string, object>();
			try {
				Route(state, route, args, answer);
				answer["error_code"] = (int)ApiErrorCode.None;
				answer["error_type"] = (int)ApiErrorType.Fatal;
				answer["error_message"] = "";
			} catch (ApiException e) {
				answer.Clear();
				answer["error_code"] = (int)e.Code;
				answer["error_type"] = (int)e.Type;
				answer["error_message"] = e.Message;
			}
			return JsonMapper.ToJson(answer);
		}

		static void Route(ServerState state, string route, NameValueCollection args, Dictionary<string, object> a)
		{
			if (route == "register") {
				var created = state.AddUser(args["language"], args["device_token"]);
				created.LastLoginDate = state.Now.Date;
				created.LoginDayCount = 1;
				Login(a, created, "Welcome! Here are " + created.ticket + " tickets to start with.");
				return;
			}
			if (route == "app_update_info") {
				bool outdated = args["app_version"] != state.LatestAppVersion;
				a["update_flag"] = outdated ? 1 : 0;
				a["url_scheme"] = outdated ? state.StoreUrl : "";
				return;
			}
			UserRecord user;
			if (!state.Users.TryGetValue(args["session_id"] ?? "", out user)) {
				throw new ApiException(ApiErrorCode.SessionError, ApiErrorType.Fatal, "Unknown session.");
			}
			switch (route) {
			case "login":
				user.language = args["language"] ?? user.language;
				user.device_token = args["device_token"] ?? user.device_token;
				string message = "";
				if (user.LastLoginDate != state.Now.Date) {
					user.LastLoginDate = state.Now.Date;
					user.LoginDayCount++;
					message = "Welcome back! This is login day " + user.LoginDayCount + ".";
				}
				Login(a, user, message);
				break;
			case "user":
				a["login_id"] = user.login_id;
				a["ticket"] = user.ticket;
				a["current_time"] = state.UnixNow;
				break;
			case "shop_items":
				a["list"] = state.ShopItems;
				break;
			case "messages":
				a["list"] = user.Messages;
				break;
			case "message_detail": {
				var m = Find(user.Messages, x => x.message_id == Int(args, "message_id"));
				if (!Receivable(state, m)) {
					throw Invalid("This gift has already been received or has expired.");
				}
				Receive(user, m);
				a["message_id"] = m.message_id;
				a["message_title"] = m.message_title;
				a["message_body"] = m.message_body;
				a["ticket"] = user.ticket;
				break;
			}
			case "open_messages":
				foreach (string id in (args["message_ids"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries)) {
					var m = user.Messages.Find(x => x.message_id.ToString() == id.Trim());
					if (Receivable(state, m)) {
						Receive(user, m);
					}
				}
				a["ticket"] = user.ticket;
				break;
			case "daily_panels":
				a["list"] = user.Panels;
				break;
			case "open_daily_panel": {
				var p = Find(user.Panels, x => x.pannel_id == Int(args, "pannel_id"));
				int position = Int(args, "position_id");
				if (position < 1 || position > ServerState.PanelPositions) {
					throw Invalid("No such position.");
				}
				if (p.completed == 1 || p.opened_positions.Contains(position)) {
					throw Locked("This position is already open.");
				}
				if (args["free"] == "1") {
					if (user.FreePanelOpenDate == state.Now.Date) {
						throw Locked("Today's free open has been used.");
					}
					user.FreePanelOpenDate = state.Now.Date;
				} else {
					Spend(user, p.consume_ticket);
				}
				p.opened_positions.Add(position);
				p.have_flag = 1;
				if (p.opened_positions.Count == ServerState.PanelPositions) {
					p.completed = 1;
				}
				a["position_id"] = position;
				a["ticket"] = user.ticket;
				break;
			}
			case "story_infos":
				a["list"] = state.Stories;
				break;
			case "scenario_stills":
				a["list"] = user.Stills;
				break;
			case "save_scenario_still": {
				var s = Find(user.Stills, x => x.still_id == Int(args, "still_id"));
				if (s.have_flag == 1) {
					throw Locked("This still is already saved.");
				}
				Spend(user, s.consume_ticket_save);
				s.have_flag = 1;
				a["ticket"] = user.ticket;
				break;
			}
			case "story_status": {
				var story = Find(state.Stories, x => x.story_id == Int(args, "story_id"));
				a["play_count"] = user.PlayCount(story.story_id, Int(args, "chapter_id"), Int(args, "scene_id"));
				break;
			}
			case "play_story": {
				var story = Find(state.Stories, x => x.story_id == Int(args, "story_id"));
				int chapter = Int(args, "chapter_id"), scene = Int(args, "scene_id");
				// As SceneState.RequiredTicketsCount: the epilogue (chapter after the last) is free.
				Spend(user, chapter > story.total_chapter ? 0 : story.consume_ticket);
				user.PlayCounts[(story.story_id, chapter, scene)] = user.PlayCount(story.story_id, chapter, scene) + 1;
				a["ticket"] = user.ticket;
				a["play_count"] = user.PlayCount(story.story_id, chapter, scene);
				break;
			}
			case "help_happy_end": {
				var story = Find(state.Stories, x => x.story_id == Int(args, "story_id"));
				Spend(user, story.happy_end_assist_ticket);
				// The help is offered after a normal end; it lifts the score to the happy end's mark.
				a["favorability"] = Math.Max(Int(args, "score"), story.happy_end_favorability);
				a["ticket"] = user.ticket;
				break;
			}
			case "buy_shop_item": {
				// The receipt is not checked: the client calls this only after the stand-in store paid.
				var item = Find(state.ShopItems, x => x.product_id == args["product_id"]);
				user.ticket += item.ticket;
				a["ticket"] = user.ticket;
				break;
			}
			default:
				throw new ApiException(ApiErrorCode.InvalidRequest, ApiErrorType.Fatal, "Unknown route: " + route);
			}
		}

		static void Login(Dictionary<string, object> a, UserRecord user, string message)
		{
			a["session_id"] = user.session_id;
			a["login_id"] = user.login_id;
			a["login_message"] = message;
			a["login_day_count"] = user.LoginDayCount;
		}

		static bool Receivable(ServerState state, MessageRecord m)
		{
			return m != null && m.received == 0 && m.expire_time > state.UnixNow;
		}

		static void Receive(UserRecord user, MessageRecord m)
		{
			m.received = 1;
			user.ticket += m.ticket;
		}

		static void Spend(UserRecord user, int tickets)
		{
			if (user.ticket < tickets) {
				throw new ApiException(ApiErrorCode.NotEnoughTicket, ApiErrorType.Interruption, "Not enough tickets.");
			}
			user.ticket -= tickets;
		}

		static T Find<T>(List<T> list, Predicate<T> match) where T : class
		{
			var found = list.Find(match);
			if (found == null) {
				throw Invalid("Not found.");
			}
			return found;
		}

		static int Int(NameValueCollection args, string name)
		{
			int value;
			if (!int.TryParse(args[name], out value)) {
				throw Invalid("Missing or bad " + name + ".");
			}
			return value;
		}

		static ApiException Invalid(string message)
		{
			return new ApiException(ApiErrorCode.InvalidRequest, ApiErrorType.Interruption, message);
		}

		static ApiException Locked(string message)
		{
			return new ApiException(ApiErrorCode.DataLocked, ApiErrorType.Interruption, message);
		}
	}
}
