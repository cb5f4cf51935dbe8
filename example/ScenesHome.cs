// Scenes around the stories: Top, DailyPanel, Summary, Collection, CollectionDetail, GiftBox, Setting.
using UnityEngine;
using App.Controller;
using App.Model;
using App.Widget;

public static partial class Scenes
{
	static void Top()
	{
		var top = Add<TopController>("Controller");
		Add<BgmPlayer>("Bgm");
		top.ticketLabel = Label("Tickets", null);
		GoButton("Story", null, AppConfig.SummarySceneName);
		GoButton("Collection", null, AppConfig.CollectionSceneName);
		top.messageNoticeBadge = Add<UISprite>("GiftBadge", GoButton("Gift", null, AppConfig.GiftBoxSceneName).gameObject);
		GoButton("Setting", null, AppConfig.SettingSceneName);
		Button("Shop", null, top.OnShowShop);
		Shop();
		Common();
	}

	static void DailyPanel()
	{
		var panel = Add<LoginPanelController>("Controller");
		panel.mainImage = Add<MeshRenderer>("Panel");
		panel.panelMasks = Sprites("Mask", Obj("Masks", panel.mainImage.gameObject), true, 5);
		panel.panelAnimations = Sprites("Open", null, false, 5);
		panel.oneOpen = Obj("OneOpen");
		panel.openedCountLabel = Label("Opened", panel.oneOpen);
		panel.oneOpenAnimation = Sprite("OpenedToday", null, false);
		panel.allOpenAnimation = Sprite("AllOpened", null, false);
		panel.openedCountLabelAllOpen = Label("OpenedAll", panel.allOpenAnimation);
		panel.okButton = GoButton("Next", null, AppConfig.TopSceneName);
		Common();
	}

	static void Summary()
	{
		var summary = Add<SummaryController>("Controller");
		var handler = summary.gameObject;
		summary.playingStoryRoot = Obj("Playing");
		summary.headStoryViewNormal = StoryItem("Current", summary.playingStoryRoot, handler, "Continue", "CurrentStoryline");
		summary.headStoryViewSpecial = StoryItem("CurrentSpecial", summary.playingStoryRoot, handler, "Continue", "CurrentStoryline");
		summary.chapterInfoPanel = InfoPanel("ChapterInfo", summary.playingStoryRoot);
		summary.happyEndInfoPanel = InfoPanel("HappyEndInfo", summary.playingStoryRoot);
		summary.normalEndInfoPanel = InfoPanel("NormalEndInfo", summary.playingStoryRoot);
		summary.epilogueInfoPanel = InfoPanel("EpilogueInfo", summary.playingStoryRoot);
		summary.storyListView = StoryList("Stories", summary.playingStoryRoot, handler);
		summary.noPlayingStoryRoot = Obj("NotPlaying", null, false);
		summary.noPlayingStoryListView = StoryList("AllStories", summary.noPlayingStoryRoot, handler);
		summary.storyDetail = Add<TweenableWidget>("StorylineBox", null, false);
		Add<UITexture>("StorylineImage", summary.storyDetail.gameObject);
		Button("CloseStoryline", summary.storyDetail.gameObject, summary.storyDetail.HideWidget);
		GoButton("Top", null, AppConfig.TopSceneName);
		Shop();
		Common(true);
	}

	static StoryListItemView StoryItem(string name, GameObject parent, GameObject handler, string play, string storyline)
	{
		var item = Add<StoryListItemView>(name, parent);
		item.titleLabel = Label("Title", item.gameObject);
		item.descriptionLabel = Label("Description", item.gameObject);
		item.newMark = Sprite("New", item.gameObject, false);
		item.playButton = Button(play, item.gameObject, null);
		item.storyLineButton = Button(storyline, item.gameObject, null);
		item.eventHandler = handler;
		return item;
	}

	static StoryListView StoryList(string name, GameObject parent, GameObject handler)
	{
		var list = Add<StoryListView>(name, parent);
		list.eventHandler = handler;
		list.grid = Add<UIGrid>("Grid", list.gameObject);
		list.storyItemPrefab = Prefab(StoryItem("StoryItem", null, handler, "Play", "Storyline"));
		return list;
	}

	static void Collection()
	{
		var collection = Add<CollectionController>("Controller");
		collection.dailyPanelToggle = Tab("Panels");
		collection.scenarioStillToggle = Tab("Stills");

		var panels = Add<DailyPanelListView>("PanelList", null, false);
		panels.dailyPanelToggle = collection.dailyPanelToggle;
		panels.grid = Add<UIGrid>("Grid", panels.gameObject);
		var panel = Add<DailyPanelListItemView>("PanelItem");
		panel.thumbnail = Add<UITexture>("Thumbnail", panel.gameObject);
		panel.maskOutline = Sprite("Outline", panel.gameObject);
		panel.maskPanelRoot = Obj("Masks", panel.gameObject);
		panel.maskPanels = Sprites("Mask", panel.maskPanelRoot, true, 5);
		Button("Panel", panel.gameObject, panel.ShowDetail);
		panels.dailyPanelListItemPrefab = Prefab(panel);
		collection.dailyPanelToggle.onChange.Add(new EventDelegate(panels.OnSelectionChange));
		collection.dailyPanelListView = panels;

		var stills = Add<ScenarioStillListView>("StillList", null, false);
		stills.stillListToggle = collection.scenarioStillToggle;
		stills.grid = Add<UIGrid>("Grid", stills.gameObject);
		var group = Add<ScenarioStillListContainerView>("StillGroup");
		group.title = Label("Story", group.gameObject);
		group.thumbnails = new[] { StillItem("Still1", group.gameObject), StillItem("Still2", group.gameObject), StillItem("Still3", group.gameObject) };
		group.specialThumbnail = StillItem("SpecialStill", group.gameObject);
		stills.stillListItemPrefab = Prefab(group);
		collection.scenarioStillToggle.onChange.Add(new EventDelegate(stills.OnSelectionChange));
		collection.scenarioStillListView = stills;

		GoButton("Top", null, AppConfig.TopSceneName);
		Common();
	}

	static UIToggle Tab(string name)
	{
		var tab = Add<UIToggle>(name);
		tab.group = 1;
		tab.gameObject.AddComponent<UIButton>();
		return tab;
	}

	// The thumbnail is the button that opens the still.
	static ScenarioStillListItemView StillItem(string name, GameObject parent)
	{
		var item = Add<ScenarioStillListItemView>(name, parent);
		item.thumbnail = item.gameObject.AddComponent<UITexture>();
		item.noImageSprite = Sprite("NoImage", item.gameObject);
		item.noImageVoiceSprite = Sprite("NoImageVoice", item.gameObject);
		item.voiceFlag = Sprite("Voice", item.gameObject);
		item.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(item.ShowDetail));
		return item;
	}

	static void CollectionDetail()
	{
		var detail = Add<CollectionDetailController>("Controller");
		detail.mainImage = Add<MeshRenderer>("Image");
		detail.voiceSource = detail.gameObject.AddComponent<AudioSource>();
		detail.voicePlayButton = Button("Voice", null, detail.PlayVoice);
		detail.panelOpenSprite = Add<UISprite>("PanelOpen");
		detail.maskRoot = Obj("Masks");
		detail.maskPanels = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			detail.maskPanels[i] = Button("Mask" + (i + 1), detail.maskRoot, null).gameObject;
			detail.maskPanels[i].AddComponent<MaskingPanel>().panelPosition = i + 1;
		}
		detail.panelAnimations = Sprites("Open", null, false, 5);
		detail.oneOpen = Obj("OneOpen");
		detail.panelCountLabel = Label("Opened", detail.oneOpen);
		detail.allOpen = Sprite("AllOpened", null, false);
		detail.panelCountLabelAllOpen = Label("OpenedAll", detail.allOpen);
		detail.logoImage = Add<UISprite>("Logo", null, false);
		GoButton("Back", null, AppConfig.CollectionSceneName);
		Shop();
		Common();
	}

	static void GiftBox()
	{
		var gifts = Add<GiftBoxController>("Controller");
		var list = Add<GiftListView>("Gifts");
		list.eventHandler = gifts.gameObject;
		list.grid = Add<UIGrid>("Grid", list.gameObject);
		var item = Add<GiftListItemView>("GiftItem");
		var go = item.gameObject;
		item.titleLabel = Label("Gift", go);
		item.bodyLabel = Label("Body", go);
		item.expDateParent = Obj("Expires", go);
		item.expDateYearLabel = Label("Year", item.expDateParent);
		item.expDateMonthLabel = Label("Month", item.expDateParent);
		item.expDateDayLabel = Label("Day", item.expDateParent);
		item.expDateHourLabel = Label("Hour", item.expDateParent);
		item.expDateMinuteLabel = Label("Minute", item.expDateParent);
		item.openButton = Button("Open", go, item.OpenGift);
		list.giftItemPrefab = Prefab(item);
		gifts.giftListView = list;
		gifts.enableOnNoMoreMessage = Sprite("NoMoreGifts", null, false);
		gifts.disableOnNoMoreMessage = new[] { Button("OpenAll", null, gifts.OnOpenAllGift).gameObject };
		GoButton("Top", null, AppConfig.TopSceneName);
		Common();
	}

	static void Setting()
	{
		var setting = Add<SettingController>("Controller");
		Add<BgmPlayer>("Music");
		setting.bgmSlider = Slider("Bgm", null, setting.OnChangeBgm);
		setting.seSlider = Slider("Se", null, setting.OnChangeSe);
		// NGUI hands the field's text to the submit target.
		var left = setting.leftNameInput = Field("LeftName", null);
		left.onSubmit.Add(new EventDelegate(() => setting.OnChangeLeftName(left.value)));
		var right = setting.rightNameInput = Field("RightName", null);
		right.onSubmit.Add(new EventDelegate(() => setting.OnChangeRightName(right.value)));
		Add<UserNameValidator>("Validator");
		Button("Mail", null, setting.OpenInquiryMail);
		WebButton("Help", null, "help", "title_help", false);
		GoButton("Top", null, AppConfig.TopSceneName);
		Common();
	}
}
