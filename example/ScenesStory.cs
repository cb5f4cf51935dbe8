// Scenes of the start and of a story: Title, News, WebView, Adv, Endroll, StillGet, Clear.
using System.Collections.Generic;
using UnityEngine;
using Utage;
using App.Controller;
using App.Widget;
using App.Widget.Adv;
using App.Model;

public static partial class Scenes
{
	static void Title()
	{
		var title = Add<TitleController>("Controller");
		title.startButton = Button("Start", null, title.OnStart);
		Add<LWFSampleObject>("Logo").endMessageTarget = title.gameObject;
		var fontFix = Add<NGUIEx.UIDynamicFontProblemFix>("FontFix");
		fontFix.font = new Font();
		fontFix.text = Resources.Load<TextAsset>("chars");
		Add<AdxTrackingManager>("AdxTracking");
		Add<PushNotificationManager>("PushNotification");
		var language = Add<LanguageSelectBox>("LanguageBox", null, false);
		Set(language, "japaneseButton", Button("Japanese", language.gameObject, null));
		Set(language, "englishButton", Button("English", language.gameObject, null));
		Common();
	}

	static void News()
	{
		var go = Obj("Controller");
		go.AddComponent<NewsController>();
		WebPage(go, "title_news", "news");
		GoButton("Next", null, AppConfig.TopSceneName);
		Common();
	}

	static void WebView()
	{
		var page = WebPage(Obj("Controller"), "title_help", "help");
		Button("Back", null, page.BackScene);
		Common();
	}

	static WebViewController WebPage(GameObject go, string title, string pageName)
	{
		var page = go.AddComponent<WebViewController>();
		page.webview = Add<ScalableWebView>("Page");
		page.titleLabel = Label("Title", null);
		page.title = title;
		page.pageName = pageName;
		return page;
	}

	static void Adv()
	{
		var go = Obj("Controller");
		var adv = go.AddComponent<AdvController>();
		var intro = go.AddComponent<AdvIntroductionController>();
		var story = go.AddComponent<AdvStoryController>();
		Add<AdvData>("AdvData");
		Add<UserNameValidator>("Validator");

		var engine = Add<AdvEngine>("AdvEngine");
		var player = engine.gameObject.AddComponent<AdvScenarioPlayer>();
		player.SendMessageTarget = go;
		engine.gameObject.AddComponent<AdvSelectionManager>();
		var starter = engine.gameObject.AddComponent<AdvEngineStarterCustom>();
		Set(starter, "engine", engine);
		Set(starter, "player", player);
		var input = Add<AdvInputManager>("Input", engine.gameObject);
		var choices = Add<AdvUiSelectionManager>("Choices", engine.gameObject);
		var background = Add<AdvSelectionBackground>("ChoiceBackground", choices.gameObject);
		background.sprite = background.gameObject.AddComponent<SpriteRenderer>();
		Set(adv, "engine", engine);
		Set(adv, "inputManager", input);
		Set(adv, "uiSelectionManager", choices);

		var nameBox = Add<NameBox>("NameBox");
		nameBox.gameObject.AddComponent<SpriteRenderer>();
		engine.nameText = nameBox.nameText = Add<TextArea2D>("NameText");
		var window = Sprite("MessageWindow", null);
		engine.messageText = Add<TextArea2D>("MessageText");
		var menu = AdvMenu();

		// Boxes over the story hold back its input; the registration box is made last, as the others
		// look at it when they close.
		AdvBacklog();
		AdvSettings(engine);
		var quit = Add<QuitBox>("QuitBox", null, false);
		quit.gameObject.AddComponent<DisableUtageInputOnEnabled>();
		Button("Leave", quit.gameObject, quit.Quit);
		Button("Stay", quit.gameObject, quit.Close);
		var dialog = Common();
		dialog.gameObject.AddComponent<DisableUtageInputOnEnabled>();
		var registration = Add<RegistrationBox>("RegistrationBox", null, false);
		registration.gameObject.AddComponent<DisableUtageInputOnEnabled>();
		Set(registration, "leftName", Field("LeftName", registration.gameObject).label);
		Set(registration, "rightName", Field("RightName", registration.gameObject).label);
		Button("Register", registration.gameObject, registration.OnOk);

		var setting = Resources.Load<AdvSettingDataManager>("intro");
		Set(intro, "japaneseSettingDataManager", setting);
		Set(intro, "englishSettingDataManager", setting);
		Set(intro, "japaneseExportedScenarioData", Resources.Load<AdvScenarioDataExported>("intro_ja"));
		Set(intro, "englishExportedScenarioData", Resources.Load<AdvScenarioDataExported>("intro_en"));
		Set(intro, "disableTarget", menu);

		Set(story, "scenarioLoadType", AdvStoryController.ScenarioLoadType.Server);
		Set(story, "exportedScenarioDataTbl", new List<AdvScenarioDataExported>());
		Set(story, "nameBox", nameBox.gameObject);
		Set(story, "nameText", engine.nameText.gameObject);
		Set(story, "messageBox", window);
		Set(story, "messageText", engine.messageText.gameObject);
		Set(story, "menuRoot", menu);
		Set(story, "utageMessageBox", dialog.gameObject);
	}

	static GameObject AdvMenu()
	{
		var view = Add<AdvMenuView>("MenuRoot");
		view.closeAnimation = Add<TweensController>("MenuClosed", view.gameObject);
		view.openAnimation = Add<TweensController>("MenuOpen", view.gameObject, false);
		Button("Menu", view.gameObject, view.OnMenuClick);
		var open = view.openAnimation.gameObject;
		Button("Backlog", open, view.OnShowBackLog);
		Button("Settings", open, view.OnShowSettingBox);
		Button("Exit", open, view.OnShowQuitBox);
		return view.gameObject;
	}

	static void AdvBacklog()
	{
		var box = Add<BacklogBox>("BacklogBox", null, false);
		box.gameObject.AddComponent<DisableUtageInputOnEnabled>();
		box.grid = Add<UIGrid>("Lines", Add<UIScrollView>("Scroll", box.gameObject).gameObject);
		var item = Add<BacklogItemView>("BacklogItem");
		item.logLabel = Label("Log", item.gameObject);
		box.backlogItemViewPrefab = Prefab(item);
		Button("CloseBacklog", box.gameObject, box.Close);
	}

	static void AdvSettings(AdvEngine engine)
	{
		var box = Add<SettingBox>("SettingBox", null, false);
		box.gameObject.AddComponent<DisableUtageInputOnEnabled>();
		Set(box, "engine", engine);
		box.bgmVolumeSlider = Slider("Bgm", box.gameObject, box.OnChangeValues);
		box.seVolumeSlider = Slider("Se", box.gameObject, box.OnChangeValues);
		Button("CloseSettings", box.gameObject, box.Close);
	}

	static void Endroll()
	{
		var endroll = Add<EndRollController>("Controller");
		var lwf = Add<LWFSampleObject>("Ending", null, false);
		lwf.endMessageTarget = endroll.gameObject;
		lwf.endMessage = "GoToNextScene";
		lwf.playSeconds = 30f;
		endroll.lwfObject = lwf;
		Common();
	}

	static void StillGet()
	{
		var still = Add<StillGetController>("Controller");
		still.mainImage = Add<MeshRenderer>("Still");
		still.bgm = still.gameObject.AddComponent<AudioSource>();
		still.animationRoot = Sprite("StillGetAnimation", null, false);
		still.footer = Obj("Footer", null, false);
		still.requiredTicketsLabel = Label("RequiredTickets", still.footer);
		still.confirmLabel = Label("Confirm", still.footer);
		still.leftButton = Button("Save", still.footer, still.OnSaveStill);
		still.rightButton = Button("Skip", still.footer, still.OnGoToNext);
		still.centerButton = Button("Get", still.footer, still.OnSaveStill, false);
		Shop();
		Common();
	}

	static void Clear()
	{
		var clear = Add<ClearController>("Controller");
		clear.ticketCountLabel = Label("Tickets", null);
		clear.scoreLabel = Label("Score", null);
		clear.scoreUpPanel = Obj("ScoreUp", null, false);
		clear.scoreUpNoticeLabel = Label("ScoreUpNotice", clear.scoreUpPanel);
		clear.bestChoice = Sprite("BestChoice", clear.scoreUpPanel, false);
		clear.betterChoice = Sprite("BetterChoice", clear.scoreUpPanel, false);
		clear.goodChoice = Sprite("GoodChoice", clear.scoreUpPanel, false);
		clear.scoreGauge = Add<UISliderTween>("ScoreGauge", null, false);
		clear.scoreGauge.slider = clear.scoreGauge.gameObject.AddComponent<UISlider>();
		clear.scoreGauge.eventReceiver = clear.gameObject;
		var notice = Add<EndNoticePanel>("EndNotice");
		notice.happyEndPlaying = Sprite("HappyEndPlaying", notice.gameObject, false);
		notice.normalEndPlaying = Sprite("NormalEndPlaying", notice.gameObject, false);
		notice.endingCleared = Sprite("EndingCleared", notice.gameObject, false);
		notice.epilogueCleared = Sprite("EpilogueCleared", notice.gameObject, false);
		notice.disableTarget = new GameObject[0];
		notice.enableTarget = new GameObject[0];
		clear.chapterInfoPanel = InfoPanel("ChapterInfo", null);
		clear.happyEndInfoPanel = InfoPanel("HappyEndInfo", null);
		clear.normalEndInfoPanel = InfoPanel("NormalEndInfo", null);
		clear.epilogueInfoPanel = InfoPanel("EpilogueInfo", null);
		clear.playButton = Button("Play", null, clear.OnPlayConfirm);
		clear.playButtonTitle = Label("PlayTitle", clear.playButton.gameObject);
		clear.webSiteButton = WebButton("WebSite", null, "official", "title_official", true);
		Button("Shop", null, clear.OnShowShop);
		Button("Top", null, clear.OnGoToTop);
		Shop();
		Common(true);
	}
}
