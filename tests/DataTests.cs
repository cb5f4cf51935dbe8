// Data the jobs read: story bundles (AdvData, AssetBundleDecoder), the answer caches (APICache over
// WeldaNex.Cache, MemoryStorage) and the queries on the server's lists.
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using App.Data;
using App.Model;
using StandIn;
using UnityEngine;
using Utage;
using Xunit;

[Collection("engine")]
public class DataTests : EngineTest
{
	static byte[] Zip(string entry, byte[] bytes)
	{
		var stream = new MemoryStream();
		// The archive's central directory is written only when the using blocks end, so ToArray is
		// called after both are disposed.
		using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
		using (var s = zip.CreateEntry(entry).Open())
			s.Write(bytes, 0, bytes.Length);
		return stream.ToArray();
	}

	[Fact]
	public void AdvDataServesLastSetsScenariosAndKeepsLastSetting()
	{
		var data = new GameObject("AdvData").AddComponent<AdvData>();
		var setting = new AdvSettingDataManager("setting", "Score,Int,0");
		var first = new AdvScenarioDataExported("a", "*a");
		// Each Load replaces the served scenarios, so "a" is gone after the second load, while a
		// null setting leaves the earlier setting in place.
		data.Load(setting, new[] { first }, r => { });
		Assert.Same(first, data.GetScenario("a"));
		Assert.Null(data.GetScenario("b"));
		data.Load(null, new[] { new AdvScenarioDataExported("b", "*b") }, r => { });
		Assert.Null(data.GetScenario("a"));
		Assert.NotNull(data.GetScenario("b"));
		Assert.Same(setting, data.GetSetting());
	}

	[Theory]
	[InlineData("server", 1, true)]
	[InlineData("server", 99, false)] // the asset server has no such bundle
	[InlineData("streaming", 1, true)]
	[InlineData("streaming", 99, false)] // a file that is no bundle
	public void AdvDataLoadsStoryBundle(string source, int storyId, bool found)
	{
		var data = new GameObject("AdvData").AddComponent<AdvData>();
		var story = new StoryState(new StoryInfo { story_id = storyId }, null);
		AsyncResult result = null;
		// The file is deleted after the run whatever the source, so no stale bundle is left in
		// streaming assets for later tests.
		string file = Path.Combine(Application.streamingAssetsPath, story.AssetBundleName);
		if (source == "server")
		{
			Serve();
			data.LoadFromServer(story, r => result = r);
		}
		else
		{
			Directory.CreateDirectory(Application.streamingAssetsPath);
			// When AssetBundles gives null, as for story 99, three arbitrary bytes are written,
			// which the loader must reject as no bundle.
			File.WriteAllBytes(file, AssetBundles.Get(new ServerState(), "scenario/" + storyId) ?? new byte[] { 1, 2, 3 });
			data.LoadFromStreamingAssets(story, r => result = r);
		}
		// Both loads report only through their callbacks, so the host is run before result is
		// read.
		Host.RunUntilIdle();
		if (File.Exists(file))
			File.Delete(file);
		Assert.Equal(found, result.Success);
		Assert.Equal(found, data.IsLoaded);
		Assert.Equal(found ? ErrorCode.None : ErrorCode.AssetBundleLoadError, result.ErrorCode);
		// A found bundle yields scenario story1_3happy and a setting named "story1_setting
		// Setting"; a failed load leaves neither and reports AssetBundleLoadError.
		Assert.Equal(found, data.GetScenario("story1_3happy") != null);
		Assert.Equal(found ? "story1_setting Setting" : null, data.GetSetting()?.name);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	public void DecoderGivesNullWhenAnyLayerIsUnreadable(int goodLayers)
	{
		// With 0 layers the outer bytes are no zip, and with 1 or 2 the innermost bytes are plain
		// text, so each case fails at a different layer and must give null.
		byte[] bytes = Encoding.UTF8.GetBytes("not a bundle");
		for (int i = 0; i < goodLayers; i++)
			bytes = Zip("bundle.bytes", bytes);
		Assert.Null(AssetBundleDecoder.DecodeOverEncryptedMultipleAssetBundle(bytes));
	}

	[Fact]
	public void DecoderOpensBundleNestedAsServerSendsIt()
	{
		var bundle = AssetBundleDecoder.DecodeOverEncryptedMultipleAssetBundle(AssetBundles.Get(new ServerState(), "still/1"));
		Assert.Equal(new[] { "still_1", "voice_1" }, bundle.LoadAll().Select(a => a.name));
	}

	const string Stories = "{\"error_code\":0,\"error_type\":0,\"list\":[{\"story_id\":1,\"published_time\":1700000000},{\"story_id\":2,\"published_time\":1700086400}]}";

	[Fact]
	public void CachedAnswerComesBackTypedByKeyAndId()
	{
		// Set stores under a key, and SetWithId under a key and an id, so a different id or a key
		// never set reads back as null.
		APICache.Set(Stories, "c_story_list");
		APICache.SetWithId(Stories, "12", "c_message");
		Assert.Equal(2, APICache.GetFromJson<StoryInfoList>("c_story_list").Get(2).story_id);
		Assert.NotNull(APICache.GetFromJsonWithId<StoryInfoList>("c_message", "12"));
		Assert.Null(APICache.GetFromJsonWithId<StoryInfoList>("c_message", "1"));
		Assert.Null(APICache.GetFromJson<StoryInfoList>("c_shop_item_list"));
	}

	[Fact]
	public void CacheSurvivesRestartAndClearLeavesSavedGame()
	{
		APICache.Set(Stories, "a");
		APICache.Set(Stories, "b");
		AppPrefs.SetGameState("<GameState />");
		// Resetting the host between the writes and the reads stands for a restart, and the cache
		// must still be there; Clear then drops only cached answers, not the game state kept
		// through AppPrefs.
		Host.Reset();
		Assert.NotNull(APICache.GetFromJson<StoryInfoList>("a"));
		APICache.Delete("a");
		Assert.Null(APICache.GetFromJson<StoryInfoList>("a"));
		Assert.NotNull(APICache.GetFromJson<StoryInfoList>("b"));
		APICache.Clear();
		Assert.Null(APICache.GetFromJson<StoryInfoList>("b"));
		Assert.Equal("<GameState />", AppPrefs.GetGameState());
	}

	/// <summary>
	/// Writes a zeroed entry of the given size; the sleep gives each write a later time than the
	/// one before, which the eviction order rests on.
	/// </summary>
	static void Put(WeldaNex.MemoryStorage storage, string key, int kilobytes)
	{
		Thread.Sleep(2); // distinct timestamps
		storage.Write(key, new byte[kilobytes * 1024]);
	}

	[Fact]
	public void MemoryStorageEvictsLeastRecentlyReadUntilHalfFull()
	{
		var storage = new WeldaNex.MemoryStorage();
		Put(storage, "a", 100);
		Put(storage, "b", 600);
		Thread.Sleep(2);
		// Reading "a" after the sleep makes "b" the least recently read entry, so "b" is evicted
		// although "a" was written first.
		storage.ReadBytes("a");
		Put(storage, "c", 400); // 1100 KB: b goes, 500 KB left
		Assert.NotNull(storage.ReadBytes("a"));
		Assert.Null(storage.ReadBytes("b"));
		Assert.NotNull(storage.ReadBytes("c"));
	}

	[Fact]
	public void MemoryStorageCountsOverwrittenEntryOnce()
	{
		var storage = new WeldaNex.MemoryStorage();
		Put(storage, "a", 600);
		// Counted once, "a" and "b" make 900 KB and nothing is evicted; counted twice they would
		// make 1500 KB, more than the 1100 KB that evicts in the test above.
		Put(storage, "a", 600);
		Put(storage, "b", 300);
		Assert.NotNull(storage.ReadBytes("a"));
		Assert.NotNull(storage.ReadBytes("b"));
	}

	static StoryInfo Story(int id, long published) => new StoryInfo { story_id = id, published_time = published };

	[Fact]
	public void StoriesSavedLastTimeAreNotNew()
	{
		// With nothing saved yet, all three stories count as new. After 1 and 3 are saved, only 2
		// is new even though 3 was saved with another time, so matching goes by story_id. Times
		// 30, 20 and 10 give latest 2 and descending order 2, 3, 1.
		var list = new StoryInfoList(new[] { Story(1, 10), Story(2, 30), Story(3, 20) });
		Assert.Equal(3, list.Except(StoryInfoList.LoadLastStoryInfoList()).Count);
		StoryInfoList.SaveLastStoryInfoList(new StoryInfoList(new[] { Story(1, 10), Story(3, 99) }));
		Assert.Equal(new[] { 2 }, list.Except(StoryInfoList.LoadLastStoryInfoList()).Select(s => s.story_id));
		Assert.Equal(2, list.GetLatest().story_id);
		Assert.Equal(new[] { 2, 3, 1 }, list.SortByTimestampDescending().Select(s => s.story_id));
	}

	[Fact]
	public void StillQueriesFilterByStoryAndSortByChapter()
	{
		var list = new ScenarioStillList(new[] {
			new ScenarioStill { still_id = 1, story_id = 1, chapter = 3 },
			new ScenarioStill { still_id = 2, story_id = 2, chapter = 1 },
			new ScenarioStill { still_id = 3, story_id = 1, chapter = 2 },
		});
		// Get keeps list order (1 then 3), and an unknown story gives null rather than an empty
		// list. Chapters 1, 2, 3 order the ids 2, 3, 1, and groups come in first-seen order of
		// story.
		Assert.Equal(new[] { 1, 3 }, list.Get(1).Select(s => s.still_id));
		Assert.Null(list.Get(5));
		Assert.Null(list.GetByStory(5));
		Assert.Equal(new[] { 2, 3, 1 }, list.SortByChapter().stills.Select(s => s.still_id));
		Assert.Equal(new[] { 1, 2 }, list.GroupByStoryId().Select(g => g.Key));
	}

	[Fact]
	public void ShopItemFoundByExactProductId()
	{
		var list = new ShopItemList(new[] { new ShopItem { shop_item_id = 1, product_id = "ticket_5" } });
		Assert.Equal(1, list.GetByProductId("ticket_5").shop_item_id);
		// Product ids match case-sensitively.
		Assert.Null(list.GetByProductId("TICKET_5"));
	}

	[Theory]
	[InlineData("{\"error_code\":0,\"list\":[{\"pannel_id\":1,\"completed\":1},{\"pannel_id\":2,\"completed\":0}]}", 2)]
	[InlineData("{\"error_code\":0,\"list\":[{\"pannel_id\":1,\"completed\":1}]}", 0)]
	public void DailyPanelOpensFirstUncompletedPanel(string json, int current)
	{
		// The current panel is the first one with completed 0, so with every panel completed there
		// is none, shown here as 0, and no openable panel.
		var list = (DailyPanelList)new DailyPanelList().CreateNew(json);
		Assert.Equal(current, list.CurrentPanel?.pannel_id ?? 0);
		Assert.Equal(current != 0, list.HasOpenablePanel);
	}

	[Theory]
	[InlineData(2, 0, true)]
	[InlineData(2, 1, false)] // received
	[InlineData(0, 0, false)] // no gift
	public void MessageOpenableWhileGiftNotReceived(int ticket, int received, bool openable)
	{
		// A message is openable only when it carries tickets and they have not been received.
		string json = "{\"error_code\":0,\"list\":[{\"message_id\":1,\"ticket\":" + ticket + ",\"received\":" + received + "}]}";
		Assert.Equal(openable, ((MessageList)new MessageList().CreateNew(json)).HasOpenableMessage);
	}
}
