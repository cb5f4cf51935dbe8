// The start issue's jobs, one test a job, played through the example's Player on the stand-in server with
// the commands a player types; each asserts what the screen shows and what the server's state became.
using System;
using System.IO;
using System.Linq;
using System.Runtime.Loader;
using UnityEngine;
using App.Data;
using App.Model;
using StandIn;
using Xunit;

/// <summary>
/// Every class here shares the "engine" collection, so xUnit runs them one after another; this
/// matters because Host, Session and AppPrefs are static and each test resets them.
/// </summary>
[Collection("engine")]
public class JobTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets its own empty temporary folder,
	/// and saves carry over only between two starts inside one test.
	/// </summary>
	readonly string save = Directory.CreateTempSubdirectory("job-tests").FullName;
	Player player;

	/// <summary>
	/// The prefs are pointed at this test's folder before Host is reset and Session cleared, so no
	/// session, game state or setting from another test is seen.
	/// </summary>
	public JobTests()
	{
		Host.PrefsFolder = save;
		Host.Reset();
		Session.Clear();
	}

	/// <summary>
	/// player is null when a test never started one; it is disposed before the folder and
	/// everything in it is deleted.
	/// </summary>
	public void Dispose()
	{
		player?.Dispose();
		Host.Reset();
		Directory.Delete(save, true);
	}

	// A start on the save folder; a second one meets the saved prefs and server world.
	string Start(string scene)
	{
		// The previous player is disposed first so only one is live; the new one opens the same
		// save folder.
		player?.Dispose();
		player = new Player(save, scene);
		return player.Look();
	}

	/// <summary>
	/// Commands run in order and only the last screen is returned; with no commands the result is
	/// the empty string.
	/// </summary>
	string Do(params string[] commands)
	{
		string screen = "";
		foreach (var command in commands)
			screen = player.Do(command);
		return screen;
	}

	/// <summary>
	/// Single() throws unless the server holds exactly one user, so reading User also checks that
	/// just one account was made.
	/// </summary>
	UserRecord User => player.Server.State.Users.Values.Single();

	// Job 2's way to a registered player, left on the introduction's last pages.
	void Register()
	{
		Start("Adv");
		Do("next", "next", "next", "type LeftName やまだ", "type RightName はなこ", "click Register");
	}

	// Registered, the day's panel opened, at Top past the first-login message.
	void Top()
	{
		Register();
		// Two pages reach the daily panel, Next goes on to Top and OK closes the first-login
		// message.
		Do("next", "next", "click Next", "click OK");
	}

	// From Top, a story chosen on Summary (story 1 is the list's third, the special story 3 its first),
	// its first scene begun; seed first reshapes the story on the server.
	void Playing(int story = 1, Action<StoryRecord> seed = null)
	{
		Top();
		// The seed runs before Summary opens, so the changed chapter and scene counts are what the
		// screen and the play request meet.
		seed?.Invoke(player.Server.State.Story(story));
		Do("click Story", story == 1 ? "click Play#3" : "click Play", "click Yes");
	}

	// The stand-in server's scene: pages, a choice (the best), a closing page, then the scene ends.
	string PlayScene() => Do("next", "next", "next", "next", "next", "choose 1", "next");

	[Fact]
	public void Title_CrackedBuildShowsMessageAndQuits()
	{
		// Without SetGenuineForTests the build is not taken as genuine: OK both prints Quit and
		// sets Host.QuitRequested.
		Assert.Contains("正しくインストールされていない", Start("Title"));
		Assert.Contains("out: Quit", Do("click OK"));
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void Title_GenuineBuildStartsWithLanguageChoice()
	{
		Host.SetGenuineForTests(true);
		Start("Title");
		Assert.Contains("[Japanese] [English]", Do("click Start"));
		// Choosing English opens the first story page, sets Session.CurrentLanguage and leaves a
		// device token in Session.
		Assert.Contains("Page: A spring evening", Do("click English"));
		Assert.Equal(Language.English, Session.CurrentLanguage);
		Assert.False(string.IsNullOrEmpty(Session.DeviceToken));
	}

	[Fact]
	public void Title_OutdatedVersionAsksForUpdateUntilDone()
	{
		Host.SetGenuineForTests(true);
		Start("Title");
		// The server now reports a newer version; it is met on the next start.
		player.Server.State.LatestAppVersion = "1.1.0";
		Do("look");
		player.Dispose();
		Host.SetGenuineForTests(true);
		// Built by hand rather than with Start so the genuine flag can be set between disposing
		// the old player and making the new one.
		player = new Player(save, "Title");
		Assert.Contains("新しいバージョンがあります。", player.Look());
		// OK opens the store URL, yet the update message stays, so the title cannot be passed.
		var screen = Do("click OK");
		Assert.Contains("out: OpenURL: " + player.Server.State.StoreUrl, screen);
		Assert.Contains("新しいバージョンがあります。", screen);
	}

	[Fact]
	public void Adv_FirstRunRegistersAndGoesOn()
	{
		Start("Adv");
		Assert.Contains("[Register]", Do("next", "next", "next"));
		// Register with empty name fields shows the name prompt instead of registering.
		Assert.Contains("名前を入力してください。", Do("click Register"));
		Assert.Contains("やまだはなこさん", Do("click OK", "type LeftName やまだ", "type RightName はなこ", "click Register"));
		// Registration leaves the server's session id in Session.
		Assert.Equal(User.session_id, Session.ID);
		Assert.StartsWith("== DailyPanel ==", Do("next", "next"));
	}

	[Fact]
	public void Top_FirstLoginMessageTicketsBadgeAndUnpaidShop()
	{
		Register();
		var screen = Do("next", "next", "click Next");
		Assert.Contains("Message: Welcome! Here are 10 tickets", screen);
		// The first login brings ten tickets and a gift badge on Top.
		Assert.Contains("Tickets: 10\n[Story] [Collection] [Gift]\n(GiftBadge)", screen);
		Assert.Contains("Item: 12 tickets", Do("click OK", "click Shop"));
		Assert.Contains("購入できませんでした", Do("click Buy#2"));
		// Item 2 is refused and the count stays at ten, so a failed purchase charges nothing.
		Assert.Equal(10, User.ticket);
	}

	[Fact]
	public void DailyPanel_OpensOneCellFreeThenGoesToTop()
	{
		Register();
		var screen = Do("next", "next");
		var panel = User.Panels[0];
		Assert.Single(panel.opened_positions);
		// Exactly one cell is open on the first day and the screen marks that same cell; six
		// seconds later the count still reads one and no ticket is spent.
		Assert.Contains("(Open" + panel.opened_positions[0] + ")", screen);
		Assert.Contains("Opened: 1", Do("wait 6"));
		Assert.Equal(10, User.ticket);
		Assert.StartsWith("== Top ==", Do("click Next"));
	}

	[Fact]
	public void Summary_ChosenStorySpendsTicketsAndShowsAsPlaying()
	{
		Playing();
		// Starting the scene spent one ticket, 10 to 9, and the server counted one play of story
		// 1, chapter 1, scene 1.
		Assert.Equal(9, User.ticket);
		Assert.Equal(1, User.PlayCount(1, 1, 1));
		// Leaving mid-scene and coming back shows story 1 as in progress at chapter 1, scene 1 of
		// 3, with Continue.
		var screen = Do("click Menu", "click Exit", "click Leave", "click Story");
		Assert.Contains("Title: Spring Promise\nDescription: Story 1 of the stand-in server.\n[Continue] [CurrentStoryline]\nChapterNo: 1\nSceneNo: 1\nScenes: 3", screen);
		Assert.Contains("StorylineImage: image storyline_1", Do("click CurrentStoryline"));
	}

	[Fact]
	public void Summary_StillGetSceneWhoseStillIsGoneAsksAsUsual()
	{
		Playing();
		Do("click Menu", "click Exit", "click Leave", "click Story", "click Top");
		// Story 2 was left at a still that the server's list does not hold; story 1's scene has its still.
		AppPrefs.SetGameState(AppPrefs.GetGameState().Replace("</StoryLog>",
			"<StoryState><Id>2</Id><Chapters><ChapterState><Id>1</Id><Scenes><SceneState><Id>1</Id><Status>StillGet</Status></SceneState></Scenes></ChapterState></Chapters></StoryState></StoryLog>"));
		// Though story 2 sits in StillGet, choosing it asks about the story in progress as for any
		// other story.
		Assert.Contains("読んでいる途中のストーリーがあります", Do("click Story", "click Play#2"));
	}

	[Fact]
	public void Adv_StoryPlaysWithMenuHiddenNameAndGuiAndChoice()
	{
		Playing();
		Assert.Contains("Log: Spring Promise, chapter 1, scene 1", Do("click Menu", "click Backlog"));
		Assert.Contains("[CloseSettings]", Do("click CloseBacklog", "click Settings"));
		Assert.Contains("[Leave] [Stay]", Do("click CloseSettings", "click Exit"));
		// Stay returns to the scene; its first page hides the speaker's name, the next hides the
		// window, and three more reach the choice.
		Assert.Contains("Page: (a voice from somewhere) Good morning.", Do("click Stay", "next"));
		Assert.Contains("Page: (window hidden)", Do("next"));
		Assert.Contains("Choices: 1) Park  2) Station", Do("next", "next", "next"));
		// At a choice next does nothing; choosing 1 and one more page end the scene on Clear.
		Assert.Contains("(no page waits for a tap)", Do("next"));
		Assert.StartsWith("== Clear ==", Do("choose 1", "next"));
	}

	[Fact]
	public void Clear_ShowsResultAndLeadsOn()
	{
		Playing();
		var screen = PlayScene();
		// Clearing spends no ticket, still 9; the best choice raises the score 1%, which the gauge
		// shows as 0.01 after three seconds.
		Assert.Contains("Tickets: 9\nScoreUpNotice: 1%\n(BestChoice)", screen);
		Assert.Contains("ScoreGauge = 0.01", Do("wait 3"));
		// Play offers scene 2 of 3 in chapter 1; No declines it and Top leaves Clear.
		Assert.Contains("第1章 シーン2/3", Do("click Play"));
		Assert.StartsWith("== Top ==", Do("click No", "click Top"));
	}

	[Fact]
	public void StillGet_SavingSpendsTicketsAndOwnsStill()
	{
		// With one scene a chapter, the first scene ends chapter 1, where story 1's still sits, so
		// the still screen comes before Clear; saving costs a ticket, 9 to 8.
		Playing(1, story => story.scene_per_chapter = 1);
		Assert.Contains("Still: image still_1", PlayScene());
		Assert.Contains("スチルをコレクションに保存しました", Do("click Save", "click Yes"));
		Assert.Equal(8, User.ticket);
		Assert.Equal(1, User.Stills.Single(s => s.still_id == 1).have_flag);
		Assert.StartsWith("== Clear ==", Do("click OK"));
	}

	[Fact]
	public void Endroll_ShowsEightPhotosThenGoesOn()
	{
		// Story 3 cut to one chapter of one scene ends with its first scene, then moves to Clear
		// after 31 seconds.
		Playing(3, story => { story.total_chapter = 1; story.scene_per_chapter = 1; });
		Assert.Contains("Ending: 8 photos", PlayScene());
		Assert.StartsWith("== Clear ==", Do("wait 31"));
	}

	[Fact]
	public void Collection_ListsAndDetailsOfStillsAndPanels()
	{
		Top();
		// Still 1 is given on the server directly, without playing, before Collection opens.
		User.Stills.Single(s => s.still_id == 1).have_flag = 1;
		Assert.Contains("Thumbnail: image panel_1", Do("click Collection"));
		Assert.Contains("Still1: image still_1", Do("click Stills"));
		Assert.Contains("Image: image still_1", Do("click Still1", "click Voice"));
		var voice = Host.Find("Controller").GetComponent<AudioSource>();
		Assert.True(voice.isPlaying && voice.clip.name == "voice_1");
		// Range(1, 5) covers positions 1 to 5; the first not yet opened is picked, and only one is
		// open after the first day.
		int closed = Enumerable.Range(1, 5).First(p => !User.Panels[0].opened_positions.Contains(p));
		Assert.Contains("Opened: 2", Do("click Back", "click Panels", "click Panel", "click Mask" + closed, "click Yes"));
		Assert.Contains(closed, User.Panels[0].opened_positions);
		// Opening a cell from Collection costs a ticket, 10 to 9, and brings the opened count to
		// two.
		Assert.Equal(9, User.ticket);
	}

	[Fact]
	public void GiftBox_ReceivesOneThenAll()
	{
		Top();
		Assert.Contains("チケットを受け取りました", Do("click Gift", "click Open"));
		// One gift adds one ticket, 10 to 11, and leaves the list; OpenAll adds five more, to 16.
		Assert.Equal(11, User.ticket);
		Assert.DoesNotContain("Welcome gift", Do("click OK"));
		Assert.Contains("(NoMoreGifts)", Do("click OpenAll", "click OK"));
		Assert.Equal(16, User.ticket);
	}

	[Fact]
	public void Setting_SavesVolumesAndNamesAndMailsLoginId()
	{
		Top();
		// LeftName fills the family name and RightName the given name, as LastName and FirstName
		// show; Mail opens a mailto URL with the login id.
		var screen = Do("click Setting", "slide Bgm 0.3", "type LeftName さとう", "type RightName ゆき", "click Mail");
		Assert.Contains("out: OpenURL: mailto:", screen);
		Assert.Contains(User.login_id, screen);
		Assert.Equal("さとう", Session.UserName.LastName);
		Assert.Equal("ゆき", Session.UserName.FirstName);
		Do("click Top");
		Assert.Equal(0.3f, Host.Find("Bgm").GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void WebViewAndNews_ShowPageAndGoBack()
	{
		Top();
		var screen = Do("click Setting", "click Help");
		// Help opens a web view on the server's asset URL plus pages/help; Back returns to
		// Setting.
		Assert.Contains("out: WebView: " + player.Server.AssetUrl + "pages/help\nTitle: ヘルプ", screen);
		Assert.StartsWith("== Setting ==", Do("click Back"));
		Assert.Contains("pages/news", Start("News"));
		Assert.StartsWith("== Top ==", Do("click Next"));
	}

	[Fact]
	public void SecondStart_ContinuesSavedGameNextDay()
	{
		Playing();
		// Moving the server's clock a day ahead makes the next start a new login day, counted as
		// day 2, with Continue kept and no ticket taken.
		player.Server.State.TimeShift = TimeSpan.FromDays(1);
		Do("look");
		Assert.StartsWith("== DailyPanel ==", Start("Top"));
		Assert.Equal(2, User.LoginDayCount);
		Assert.Contains("[Continue]", Do("click Next", "click Story"));
		Assert.Equal(9, User.ticket);
	}

	[Fact]
	public void SecondStart_UnreadableSaveStartsAnew()
	{
		Top();
		// Both saved strings are made unreadable while the running game keeps what it loaded.
		AppPrefs.SetSession("unreadable");
		AppPrefs.SetGameState("unreadable");
		// A second start loads the game anew, and with it the saved session.
		var game = new AssemblyLoadContext("second start", true).LoadFromAssemblyPath(typeof(Session).Assembly.Location);
		// Static state in the fresh load context starts empty, so Exists shows what reading the
		// unreadable prefs gives: no session.
		Assert.False((bool)game.GetType("App.Model.Session").GetProperty("Exists").GetValue(null));
		Assert.Contains("第1章 シーン1/3", Do("click Story", "click Play#3"));
	}
}
