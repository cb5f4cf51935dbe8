// Stand-in for the game's server (not rebuilt): the in-memory state it answers from, seeded at start.
// Record fields are named exactly as the App.Model classes name them, so the lists go out as they are.
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandIn
{
	public class ServerState
	{
		public Dictionary<string, UserRecord> Users = new Dictionary<string, UserRecord>(); // by session id
		public List<StoryRecord> Stories = new List<StoryRecord>();
		// Stills, panels and messages are templates; each new user gets copies with their own flags.
		public List<StillRecord> Stills = new List<StillRecord>();
		public List<PanelRecord> Panels = new List<PanelRecord>();
		public List<MessageRecord> Messages = new List<MessageRecord>();
		public List<ShopItemRecord> ShopItems = new List<ShopItemRecord>();
		public const int PanelPositions = 5; // DailyPanelListItemView: five masks, positions 1..5
		// Tests move the server's clock (e.g. one day on) to reach the next day's login.
		public TimeSpan TimeShift;
		// The update check asks for the store when the game's version is not the latest.
		public string LatestAppVersion;
		public string StoreUrl;

		public DateTime Now { get { return DateTime.Now + TimeShift; } }
		public long UnixNow { get { return new DateTimeOffset(Now).ToUnixTimeSeconds(); } }

		public ServerState()
		{
			LatestAppVersion = "1.0.0";
			StoreUrl = "https://store.example.com/app";
			long published = 1700000000;
			string[] names = { "Spring Promise", "Summer Rain", "Winter Lights" };
			for (int id = 1; id <= 3; id++) {
				published += 86400;
				Stories.Add(new StoryRecord {
					story_id = id, story_name = names[id - 1],
					description = "Story " + id + " of the stand-in server." + (id == 3 ? " A special story." : ""),
					consume_ticket = 1, published_time = published, special_flag = id == 3 ? 1 : 0,
					happy_end_favorability = 5, happy_end_assist_ticket = 2,
					total_chapter = 3, scene_per_chapter = 3, normal_end_scene = 2, happy_end_scene = 3, epilogue_scene = 1,
					last_changed_time_thumb = published, last_changed_time_description = published,
					last_changed_time_scenario = published, last_changed_time_ending = published,
				});
			}
			AddStill(1, 1, 1, "First Smile", 1);
			AddStill(2, 1, 3, "Promise Under The Tree", 0);
			AddStill(3, 2, 2, "Shared Umbrella", 1);
			AddStill(4, 3, 3, "Winter Lights", 0);
			for (int id = 1; id <= 2; id++) {
				Panels.Add(new PanelRecord { pannel_id = id, consume_ticket = 1 });
			}
			long expire = UnixNow + 30 * 86400;
			string[] titles = { "Welcome gift", "Login bonus", "Thank you gift" };
			for (int id = 1; id <= 3; id++) {
				Messages.Add(new MessageRecord {
					message_id = id, message_title = titles[id - 1],
					message_body = "Here are " + id + " ticket(s) for you.", expire_time = expire, ticket = id,
				});
			}
			ShopItems.Add(new ShopItemRecord { shop_item_id = 1, shop_item_name = "5 tickets", product_id = "ticket_5", ticket = 5, price = 120, unit = "JPY", price_yen = 120 });
			ShopItems.Add(new ShopItemRecord { shop_item_id = 2, shop_item_name = "12 tickets", product_id = "ticket_12", ticket = 12, price = 240, unit = "JPY", price_yen = 240 });
			ShopItems.Add(new ShopItemRecord { shop_item_id = 3, shop_item_name = "30 tickets", product_id = "ticket_30", ticket = 30, price = 480, unit = "JPY", price_yen = 480 });
		}

		void AddStill(int stillId, int storyId, int chapter, string name, int voice)
		{
			Stills.Add(new StillRecord {
				still_id = stillId, story_id = storyId, chapter = chapter, still_name = name, voice_flag = voice,
				consume_ticket_save = 1, last_changed_time_thumb = 1700000000, last_changed_time_original = 1700000000,
				last_changed_time_voice = 1700000000,
			});
		}

		public UserRecord AddUser(string language, string deviceToken)
		{
			var user = new UserRecord {
				session_id = Guid.NewGuid().ToString(),
				login_id = "U" + (10000001 + Users.Count).ToString("D8"),
				ticket = 10, language = language, device_token = deviceToken,
				Stills = Stills.Select(s => s.Copy()).ToList(),
				Panels = Panels.Select(p => p.Copy()).ToList(),
				Messages = Messages.Select(m => m.Copy()).ToList(),
			};
			Users[user.session_id] = user;
			return user;
		}

		public StoryRecord Story(int storyId)
		{
			return Stories.Find(s => s.story_id == storyId);
		}
	}

	public class UserRecord
	{
		public string session_id;
		public string login_id;
		public int ticket;
		public string language;
		public string device_token;
		public DateTime LastLoginDate;
		public int LoginDayCount;
		public DateTime FreePanelOpenDate; // the day's one free (random) panel open
		public List<StillRecord> Stills;
		public List<PanelRecord> Panels;
		public List<MessageRecord> Messages;
		public Dictionary<(int story, int chapter, int scene), int> PlayCounts = new Dictionary<(int, int, int), int>();

		public int PlayCount(int storyId, int chapterId, int sceneId)
		{
			int count;
			PlayCounts.TryGetValue((storyId, chapterId, sceneId), out count);
			return count;
		}
	}

	public class StoryRecord
	{
		public int story_id;
		public string story_name;
		public string description;
		public int consume_ticket;
		public long published_time;
		public int special_flag;
		public int happy_end_favorability;
		public int happy_end_assist_ticket;
		public int total_chapter;
		public int scene_per_chapter;
		public int normal_end_scene;
		public int happy_end_scene;
		public int epilogue_scene;
		public long last_changed_time_thumb;
		public long last_changed_time_description;
		public long last_changed_time_scenario;
		public long last_changed_time_ending;
	}

	public class StillRecord
	{
		public int still_id;
		public int story_id;
		public string still_name;
		public int chapter;
		public int voice_flag;
		public int have_flag;
		public int consume_ticket_save;
		public long last_changed_time_thumb;
		public long last_changed_time_original;
		public long last_changed_time_voice;

		public StillRecord Copy() { return (StillRecord)MemberwiseClone(); }
	}

	public class PanelRecord
	{
		public int pannel_id;
		public int consume_ticket;
		public int completed;
		public int have_flag; // 1 once any position is open
		public List<int> opened_positions = new List<int>();

		public PanelRecord Copy()
		{
			var copy = (PanelRecord)MemberwiseClone();
			copy.opened_positions = new List<int>(opened_positions);
			return copy;
		}
	}

	public class MessageRecord
	{
		public int message_id;
		public string message_title;
		public string message_body;
		public long expire_time;
		public int ticket;
		public int received;

		public MessageRecord Copy() { return (MessageRecord)MemberwiseClone(); }
	}

	public class ShopItemRecord
	{
		public int shop_item_id;
		public string shop_item_name;
		public string product_id;
		public int ticket;
		public double price;
		public string unit;
		public int price_yen;
	}
}
