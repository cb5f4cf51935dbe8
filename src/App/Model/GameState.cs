/*
 * Keeps the player's saved reading progress: which stories, chapters and scenes exist, their play
 * and clear status, and which scene is current. Load reads the saved XML and attaches the story
 * and still lists, and most later lookups need those lists. The Get…CreateIfMissing methods build
 * missing story, chapter and scene entries and save them. PlayStory checks the server play count
 * and asks the server to play only when another device has not already played the scene;
 * FinishPlayStory then moves the current pointers. SceneState holds one scene's status and score
 * and derives its scenario labels, asset names and ticket cost.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using App.Data;
using System;

namespace App.Model
{
    public class GameState : XmlSerializableModel
    {
        /// <summary>
        /// Serialized history of every story the player has state for; lookups by Id return the
        /// first match.
        /// </summary>
        public List<StoryState> StoryLog = new List<StoryState>();

        /// <summary>
        /// These three ids are saved and act as the pointer behind CurrentStory and CurrentScene,
        /// which are looked up again on each read.
        /// </summary>
        public int CurrentStoryId;
        public int CurrentChapterId;
        public int CurrentSceneId;
        /// <summary>
        /// Raw text of the last choice result; LastChoiceResult maps it to ChoiceType.
        /// </summary>
        public string LastChoiceResultString;
        public int LastGotScore;

        public enum ChoiceType
        {
            None = 0,
            Good = 1,
            Better = 2,
            Best = 3
        }

        public ChoiceType LastChoiceResult {
            get {
                // Only these three exact strings map to a choice; any other text, null included,
                // gives None.
                switch (this.LastChoiceResultString) {
                    case "Good Choice":
                        return ChoiceType.Good;
                    case "Better Choice":
                        return ChoiceType.Better;
                    case "Best Choice":
                        return ChoiceType.Best;
                    default:
                        return ChoiceType.None;
                }
            }
        }

        /// <summary>
        /// Play count last seen on the server for a single scene; it is saved so the next
        /// GetStoryStatus can be compared against it.
        /// </summary>
        public ScenePlayStatus lastPlayStatus;
        public class ScenePlayStatus
        {
            public int storyId;
            public int chapterId;
            public int sceneId;
            public int playCount;

            public ScenePlayStatus() {}

            public ScenePlayStatus(int storyId, int chapterId, int sceneId, int playCount)
            {
                this.storyId = storyId;
                this.chapterId = chapterId;
                this.sceneId = sceneId;
                this.playCount = playCount;
            }
        }

        public ScenePlayStatus GetPlayStatus(int storyId, int chapterId, int sceneId)
        {
            // The record is returned only when story, chapter and scene all match, so a count
            // recorded for another scene is never compared.
            if (lastPlayStatus == null || lastPlayStatus.storyId != storyId ||
                lastPlayStatus.chapterId != chapterId || lastPlayStatus.sceneId != sceneId) {
                return null;
            }
            return lastPlayStatus;
        }

        /// <summary>
        /// Not serialized; only Initialize sets these lists, so a state built by a constructor
        /// alone has them null.
        /// </summary>
        [XmlIgnore]
        public StoryInfoList StoryInfoList {get; private set;}

        [XmlIgnore]
        public ScenarioStillList StillInfoList {get; private set;}

        [XmlIgnore]
        public StoryState CurrentStory {
            get {
                // Resolves CurrentStoryId against StoryLog on every read and gives null when no
                // entry has that id.
                IEnumerable<StoryState> stories = this.StoryLog.Where(s => s.Id == this.CurrentStoryId);
        
                if (stories.Count() == 0) {
                    return null;
                } else {
                    return stories.First();
                }
            }
        }

        [XmlIgnore]
        public SceneState CurrentScene {
            get {
                // Walks story, then chapter, then scene, and gives null as soon as any level is
                // missing.
                StoryState story = CurrentStory;
                if (story == null) {
                    return null;
                }
                ChapterState chapter = story.GetChapter(CurrentChapterId);
                if (chapter == null) {
                    return null;
                }
                return chapter.GetScene(CurrentSceneId);
            }
        }

        [XmlIgnore]
        public StoryState LatestStoryExceptFinished {
            get {
                // Stories are checked newest first, by timestamp; a finished story is skipped and
                // the first unfinished one is returned.
                var list = StoryInfoList.SortByTimestampDescending();
                if (list == null) {
                    return null;
                }
                foreach (var info in list) {
                    var story = GetStory(info.story_id);
                    if (story != null) {
                        if (!story.Finished) {
                            return story;
                        }
                    } else {
                        // A listed story with no saved state counts as unfinished, so it is
                        // created here, which also saves, and returned.
                        return GetStoryCreateIfMissing(info.story_id);
                    }
                }
                return null;
            }
        }
        public GameState()
        {
        }

        public GameState(int currentStoryId, int currentChapterId, int currentSceneId)
        {
            this.CurrentStoryId = currentStoryId;
            this.CurrentChapterId = currentChapterId;
            this.CurrentSceneId = currentSceneId;
        }

        /////////////////////////////
        // public methods
        /////////////////////////////

        public static GameState Load(StoryInfoList storyInfoList, ScenarioStillList stillInfoList) {
            // A missing save and an unreadable one both give a fresh state, so Load returns a
            // usable object either way.
            string xml = AppPrefs.GetGameState();
            GameState state = null;
            if (string.IsNullOrEmpty(xml)) {
                state = new GameState();
            } else {
                // Unreadable saved XML starts a new state, as an empty one does.
                state = XmlSerializableModel.Deserialize<GameState>(xml) ?? new GameState();
            }
            if (state != null) {
                // Initialize has to run before the lookups that read StoryInfoList or
                // StillInfoList, such as GetStoryCreateIfMissing.
                state.Initialize(storyInfoList, stillInfoList);
            }
            return state;
        }

        private void Initialize(StoryInfoList storyInfoList, ScenarioStillList stillInfoList)
        {
            this.StoryInfoList = storyInfoList;
            this.StillInfoList = stillInfoList;

            // Attaches the current info and still list to every story read from the save, since
            // those lists are not part of the XML.
            foreach (var story in this.StoryLog) {
                story.SetStoryInfo(StoryInfoList.Get(story.Id));
                story.SetStillInfoList(StillInfoList.Get(story.Id));
            }
        }

		// storyId から既存のStoryStateを取得する。
		// 無い場合は中でnullを返す。
		// stateを作って返してしまうと、そのあとで使われたときに
		// サーバー上で既に読んだ作品などが新しく読めるようになってしまうので
		// 使う場合は注意すること。
		public StoryState GetStory(int storyId)
        {
            // Takes the first StoryLog entry with this id.
            IEnumerable<StoryState> stories = this.StoryLog.Where(s => s.Id == storyId);
    
            if (stories.Count() == 0) {
                return null;
            } else {
                return stories.First();
            }
        }

        private StoryState CreateStory(StoryInfo storyInfo, List<ScenarioStill> stillInfo)
        {
            var story = new StoryState(storyInfo, stillInfo);
            // The new story is added to the log and saved right away, before the caller changes
            // it.
            this.StoryLog.Add(story);
            Save();
            return story;
        }

		public StoryState GetStoryCreateIfMissing(int storyId) {
			// Returns null both before Initialize has run and when the story list has no entry for
			// this id.
			if (StoryInfoList == null) {
				return null;
			}
			StoryInfo storyInfo = StoryInfoList.Get(storyId);
			if (storyInfo == null) {
				Debug.LogError("GameState::GetSceneStateCreateIfMissing: StoryInfo is not found.");
				return null;
			}
			List<ScenarioStill> stillInfo = StillInfoList.Get(storyId);

			// 1. StoryState を取得
			var story = GetStory(storyId);
			if (story == null) {
				Debug.Log("CreateStoryState");
				story = CreateStory(storyInfo, stillInfo);
			}
			// Info and stills are applied again to stories that already existed as well, so they
			// carry the latest list data.
			story.SetStoryInfo(storyInfo);
			story.SetStillInfoList(stillInfo);

			return story;
		}

        public SceneState GetSceneCreateIfMissing(int storyId, int chapterId, int sceneId)
        {
			// StoryState を取得
			var story = GetStoryCreateIfMissing(storyId);

            // 2. ChapterState を取得
            var chapter = story.GetChapter(chapterId);

            // Tracks whether a chapter or scene was created, so that one Save covers both and
            // nothing is saved when both already existed.
            bool bDirty = false;
            if (chapter == null)
            {
            Debug.Log("CreateChapter");
                chapter = story.CreateChapter(chapterId);
                bDirty = true;
            }

            // 3. SceneState を取得
            var scene = chapter.GetScene(sceneId);

            if (scene == null)
            {
                Debug.Log("CreateScene");
                scene = chapter.CreateScene(sceneId);
                bDirty = true;
            }

            if (bDirty)
            {
                Save();
            }

            return scene;
        }

		/// <summary>
		/// The story decides which scene is playable next; withSave false lets a caller batch
		/// several changes into one later Save.
		/// </summary>
		public SceneState GetPlayableSceneCreateIfMissing(int storyId, bool withSave = true)
		{
			var story = GetStoryCreateIfMissing(storyId);

			SceneState scene = story.GetPlayableSceneCreateIfMissing();
			if (scene == null) {
				Debug.LogError("GetPlayableSceneCreateIfMissing: scene is null");
				return null;
			}
			Debug.Log("GetPlayableSceneCreateIfMissing: sceneId=" + scene.Id);

			if (withSave) {
				// 2. Save
				Save();
			}

			return scene;
		}

		public SceneState GetNextPlayableSceneCreateIfMissing()
        {
            Debug.Log("GetNextPlayableSceneCreateIfMissing");

            // With no current story, story 1 is used as the fallback, unless the story list is
            // empty.
            if (this.CurrentStory == null) {
                Debug.LogError("GetNextPlayableSceneCreateIfMissing: CurrentStory is null.");
                if (StoryInfoList.Empty) {
                    return null;
                }
                // Story 1 is taken from the log, or created and saved, without becoming current
                // until the next line.
                var story = GetStoryCreateIfMissing(1);
                this.CurrentStoryId = story.Id;
            }

            // 1. StoryState を取得
            return GetPlayableSceneCreateIfMissing(CurrentStoryId, true);
        }

        public void Save()
        {
            Debug.Log("Save GameState");
            // Each Save serializes the whole state, StoryLog included, and writes it to the stored
            // preferences.
            string xml = Serialize ();
            Debug.Log(xml);
            AppPrefs.SetGameState(xml);
        }

        /////
        //
        // ストーリー
        //
        /////

        public void PlayStory(System.Action<AsyncResult> callback, SceneState playingScene)
        {
            // An unlocked scene (Playing, Cleared or StillGet), an epilogue, or a special story
            // already started is finished locally with no server call, and the callback gets an
            // empty AsyncResult.
            var story = playingScene.Story;
            // 読めないシーンの場合
            if (playingScene.Status != SceneState.PlayStatus.Locked ||
               story.EpilogueNow || (story.IsSpecial && story.playStatus != StoryState.PlayStatus.NotPlay)) {
                FinishPlayStory(playingScene);
                callback(new AsyncResult());
                return;
            }

            int storyId = playingScene.Story.Id;
            int chapterId = playingScene.Chapter.Id;
            int sceneId = playingScene.Id;

			// The ids are copied before the request, and the reply goes on to
			// GetStoryStatusCallback, which decides whether the server PlayStory call is made.
			RenvavoAPI.Instance.GetStoryStatus(
				(response) => GetStoryStatusCallback(response, callback, playingScene, storyId, chapterId, sceneId),
				storyId, chapterId, sceneId, true
			);
        }

        //  クライアントのステータスはストーリーリストを見た時に POST play する前の状態で
        //  更新されているので、それとの比較で pc が変わったらサーバーの応答に
        //  関わらずシーンをクリアさせる処理。
        //
        //  サーバーのストーリーステータスの判定では時間とパートナーを見るけれど。
        //  クライアント側のストーリーステータスは pc を見て更新している。
        //  pc とはつまりシーンの個数。
        //  クライアントのリストに表示しているストーリーの状態と、
        //  サーバー上の保存をなるべく同期しておく
        //
		public void CheckServerStoryStatusWithUpdate(System.Action<bool> callback, SceneState playingScene)
        {
            // Calls back with true only when the server count is higher than the saved one for
            // this scene; the scene is then finished locally.
            int storyId = playingScene.Story.Id;
            int chapterId = playingScene.Chapter.Id;
            int sceneId = playingScene.Id;

            RenvavoAPI.Instance.GetStoryStatus( (response) => {
                // A failed request changes nothing and calls back false, the same as a scene that
                // was not played elsewhere.
                if (response.Success) {
                    var status = (StoryStatus)response;
                    var current = GetPlayStatus(storyId, chapterId, sceneId);
                    if (current != null && status.play_count > current.playCount) {
                        Debug.LogWarning("Server PlayCount is bigger than Local. This scene already played.");
                        FinishPlayStory(playingScene);
                        callback(true);
                        return;
                    }
                    // The server count is saved as the new baseline, so a later rise in it shows
                    // the scene was played elsewhere.
                    lastPlayStatus = new ScenePlayStatus(storyId, chapterId, sceneId, status.play_count);
                    Save();
                }
                callback(false);
            }, storyId, chapterId, sceneId, true);
        }

        /// <summary>
        /// Second step of PlayStory. Example: saved playCount 3 and server play_count 4 means the
        /// scene was played on another device, so it finishes with no tickets spent; a server count
        /// of 3 is saved and the server PlayStory call follows.
        /// </summary>
        public void GetStoryStatusCallback(APIResponse response, Action<AsyncResult> callback,SceneState playingScene, int storyId, int chapterId, int sceneId) {
             var status = (StoryStatus)response;
            if (status.Success) {
                // 異なる端末で既にプレイ済みか否か

                var current = GetPlayStatus(storyId, chapterId, sceneId);
                if (current != null && status.play_count > current.playCount) {
                    Debug.LogWarning("Server PlayCount is bigger than Local. Skip consume tickets.");
                    FinishPlayStory(playingScene);
                    callback(new AsyncResult());
                } else {
                    lastPlayStatus = new ScenePlayStatus(storyId, chapterId, sceneId, status.play_count);
                    Save();
                    RenvavoAPI.Instance.PlayStory(
                        (r) => PlayStoryCallback(r, callback, playingScene),
                        storyId, chapterId, sceneId, true
                    );
                }
            } else {
                // A failed status request passes the failure on to the caller and leaves local
                // state as it was.
                callback(new AsyncResult(status));
            }
        }

        public void PlayStoryCallback(APIResponse response, Action<AsyncResult> callback, SceneState playingScene) {
            var play = (PlayStoryResult)response;
            // The scene is only finished locally after the server accepts the play; the callback
            // gets the result either way.
            if (play.Success) {
                FinishPlayStory(playingScene);
            }
            callback(new AsyncResult(play));
        }

        // ストーリー再生時にサーバー側の PlayCount と比較した結果と
        // このストーリーのローカルステータスを見て。ストーリー再生状態になれるか判定する。
        // ローカルステータスは前回再生時にサーバー側の PlayCount を記録しているので、
        // 次の再生のために GetStoryStatus した時サーバーの PlayCount が座布団を消費して
        // いなければクラ側の再生フラグも立たずストーリーは読めず先に進まない。
        private void FinishPlayStory(SceneState playingScene, bool withSave=true)
        {
            // Play returns false only for a scene already Cleared, and then neither the story nor
            // the current pointers change.
            if (playingScene.Play()) {
                if (WillCurrentStoryReset(playingScene)) {
                    // 違うストーリーを開始する場合は
                    // EndingClear状態はリセットされる
                    Debug.Log("ResetExceptClearStatus");
                    // The reset has to come before SetCurrent, because CurrentStory still points
                    // at the old story until SetCurrent moves the ids.
                    CurrentStory.ResetAll();                
                }
                SetCurrent(playingScene, withSave);
            }
        }

        public bool WillCurrentStoryReset(SceneState playingScene)
        {
            // True only when a current story exists, it is a different story from the scene's, and
            // it is still being played.
            return
            CurrentStory != null &&
            !CurrentStory.IsSameStory(playingScene) &&
            CurrentStory.IsPlaying;
        }

        public bool SetSceneCleared(int score, bool withSave = true)
        {
            Debug.Log("SetSceneCleared: score=" + score);
            var scene = this.CurrentScene;
            if (scene != null) {

                // SetCleared decides whether this counts as success; the state is saved only then.
                if (scene.SetCleared(score)) { // success
                    if (withSave) {
                        Save();
                    }
                    return true;
                }
            } else {
                Debug.LogError("CurrentScene is NULL");
            }
            return false;
        }

        public bool SetSceneStillGetCleared(bool withSave = true)
        {
            // Clears the current scene with no score added, for example to finish the still step
            // of a scene.
            return SetSceneCleared(0, withSave);
        }

        /// <summary>
        /// Moves the three current ids to the given scene; all later CurrentStory and CurrentScene
        /// reads follow from this.
        /// </summary>
        private void SetCurrent(SceneState currentScene, bool withSave = true)
        {
            this.CurrentStoryId = currentScene.Story.Id;
            this.CurrentChapterId = currentScene.Chapter.Id;
            this.CurrentSceneId = currentScene.Id;

            if (withSave) {
                Save();
            }
        }

        /////
        //
        // ハッピーエンドヘルプ
        //
        /////
        public void ApplyHappyEndHelpAsync(System.Action<AsyncResult> callback)
        {
            // With no current story no request is sent and the callback is not invoked.
            if (this.CurrentStory == null) {
                return;
            }

            RenvavoAPI.Instance.HelpHappyEnd( (r) => {
                if (r.Success) {
                    // On success the server favorability replaces the story score, not adds to it,
                    // and clear status is worked out again from that value.
                    var result = (HelpHappyEndResult)r;
                    CurrentStory.HappyEndHelpEnabled = false;
                    this.CurrentStory.Score = result.favorability;
                    this.CurrentStory.UpdateClearStatus();
                    
                    // save settings
                    this.Save();
                }
                callback(new AsyncResult(r));
            }, this.CurrentStory.Id, this.CurrentStory.Score, true);
        }

        public void DisableHappyEndHelp()
        {
            // Requires a current story; the change is saved at once.
            this.CurrentStory.HappyEndHelpEnabled = false;
            this.Save ();
        }

        #region Debug methods
        /// <summary>
        /// Only in debug builds, and with a current story, the loop plays scenes one after another
        /// without saving until CurrentChapterId reaches the target, then saves once; the callback
        /// runs in every case.
        /// </summary>
        public IEnumerator CoDebugJumpChapter(int chapterId, System.Action callback)
        {
            if (UnityEngine.Debug.isDebugBuild) {
                if (this.CurrentStory == null) {
                    callback();
                    yield break;
                }
                while (true) {
                    SceneState scene = GetPlayableSceneCreateIfMissing(CurrentStory.Id, false);
                    // Stops when the story gives no more playable scene, so a target chapter that
                    // is never reached does not loop forever.
                    if (scene == null) { // 待っても始まらないので止める
                        break;
                    }
                    FinishPlayStory(scene, false);
                    if (CurrentChapterId == chapterId) {
                        break;
                    }
                    // Each scene passed on the way is cleared with score 0 before the loop waits
                    // one step and takes the next scene.
                    SetSceneCleared(0, false);
                    yield return 0;
                }
                Save();
            }
            callback();
        }

        public void DebugSetScore(int score)
        {
            if (UnityEngine.Debug.isDebugBuild) {
                if (this.CurrentStory == null) {
                    return;
                }
                this.CurrentStory.Score = score;
                this.CurrentStory.UpdateClearStatus();
                Save ();
            }
        }

        public void DebugResetStory()
        {
            if (UnityEngine.Debug.isDebugBuild) {
                if (this.CurrentStory == null) {
                    return;
                }

                this.CurrentStory.ResetAll ();
                // Besides the scenes, this clears the story's play status and the saved server
                // play count, so the next play goes through the full server check again.
                this.CurrentStory.playStatus = StoryState.PlayStatus.NotPlay;
                lastPlayStatus = null;
                Save ();
            }
        }

        #endregion
        public override void OnDeserialized ()
        {
            // Chapter links are not serialized, so each story restores its children's parent
            // references after loading.
            foreach (var story in this.StoryLog) {
                story.UpdateChildrenParent ();
            }
        }
    }

/// <summary>
/// One scene's saved progress; its parent chapter, and through it the story, must be set before any
/// derived property is read.
/// </summary>
public class SceneState : AppModel
{
    public int Id;
    public int Score;
    public PlayStatus Status;

    /// <summary>
    /// Not serialized; after loading it is restored by the story's UpdateChildrenParent, and Story
    /// and most properties below fail without it.
    /// </summary>
    [XmlIgnore]
    public ChapterState Chapter {get;set;}

    public StoryState Story {
        get { return this.Chapter.Story; }
    }

    /// <summary>
    /// Gives this enum its own XML type name, apart from StoryState.PlayStatus.
    /// </summary>
    [XmlType("SceneStatePlayStatus")]
    public enum PlayStatus
    {
        Locked,
        Playing,
        Cleared,
        StillGet
    }

    public SceneState()
    {
    }

    public SceneState(int id_, ChapterState parent_)
    {
        this.Id = id_;
        this.Chapter = parent_;
    }

    public const int FirstId = 1; // デバッグ（スキップ）するときに必要

    /// <summary>
    /// Chapter id, scene id, then a short ending suffix; for example chapter 2, scene 3 after a
    /// happy end gives "c2s3h".
    /// </summary>
    public const string ScenarioLabelFormat = "c{0}s{1}{2}";
    public const string EpilogueScenarioLabelFormat = "eps{0}";

    public string ScenarioLabel {
        get {
            // Epilogue scenes use only the scene id, so scene 4 gives "eps4" whatever the clear
            // status.
            if (Chapter.IsEpilogue) {
                return string.Format(EpilogueScenarioLabelFormat, Id);
            }
            string ending = string.Empty;
            if (Story.LastClearStatus == StoryState.ClearStatus.HappyEnd) {
                ending = HappyEndSuffixShort;
            } else if (Story.LastClearStatus == StoryState.ClearStatus.NormalEnd) {
                ending = NormalEndSuffixShort;
            }

            return string.Format(ScenarioLabelFormat, Chapter.Id, Id, ending);
        }
    }

    public static string StartScenarioLabel {
        get {
            // The label of chapter FirstId, scene FirstId with no ending suffix, "c1s1".
            return string.Format(ScenarioLabelFormat, ChapterState.FirstId, FirstId, string.Empty);
        }
    }

    public bool IsSpecialStory {
        get {
            return Chapter.Story.StoryInfo.IsSpecial;
        }
    }

    public int RequiredTicketsCount {
        get {
            // A special story costs nothing once it has started.
            if (IsSpecialStory && Story.playStatus != StoryState.PlayStatus.NotPlay) {
                return 0;
            }
            // A scene already Playing or waiting on its still is free to re-enter, so only Locked
            // and Cleared scenes reach the ticket cost.
            if (Status == PlayStatus.Playing || Status == PlayStatus.StillGet) {
                 return 0;
            }

            if (Chapter.IsEpilogue) {
                return 0;
            }

            return Chapter.Story.StoryInfo.consume_ticket;
        }
    }

    // 設定ファイル
    public const string SettingAssetNameFormat = "story{0}_setting Setting"; // Extension: "asset"

    public string SettingAssetName {
        get {
            // For example story 5 gives "story5_setting Setting".
            return String.Format(SettingAssetNameFormat, Story.Id);
        }
    }

    // シナリオファイル
    public const string ScenarioAssetNameFormat = "story{0}_{1}{2}"; // Extension: "asset"
    public const string EpilogueAssetNameFormat = "story{0}_ep";
    // 末部のラベル
    public const string HappyEndSuffixShort = "h";
    public const string NormalEndSuffixShort = "n";
    public const string HappyEndSuffix = "happy";
    public const string NormalEndSuffix = "normal";
    public string ScenarioAssetName {
        get {
            if (Chapter.IsEpilogue) {
                // Epilogues share one asset per story, for example "story5_ep".
                return String.Format(EpilogueAssetNameFormat, Story.Id);
            }
            string ending = string.Empty;
            if (Story.LastClearStatus == StoryState.ClearStatus.HappyEnd) {
                ending = HappyEndSuffix;
            } else if (Story.LastClearStatus == StoryState.ClearStatus.NormalEnd) {
                ending = NormalEndSuffix;
            }
            // Story id, chapter id, then the long ending suffix; story 5, chapter 2 after a normal
            // end gives "story5_2normal".
            return String.Format(ScenarioAssetNameFormat, Story.Id, Chapter.Id, ending);
        }
    }

    public string StartScenarioAssetName 
	{
		get {
			// この AssetName はダウンロードチェックに使われる。
			// ハピエン、ノマエンは別ファイルだけど同じダウンロードパスだから
			// ダウンロード状態はエピソードの LastClearStatus に依存しない
            return String.Format(ScenarioAssetNameFormat, Story.Id, 0, string.Empty);
        }
    }

    public string AssetBundleName {
        get {
            return Story.AssetBundleName;
        }
    }

    public string TestResourceUrl {
        get {
            return String.Format(
                    AppConfig.AdvResourceTestServerUrl, Story.Id
            );
        }
    }

    public string ResourceUrl {
        get {
            string resourcePath = String.Format(
                AppConfig.AdvResourcePath,
                AppConfig.AdvResourceKey,
                    Story.Id
            );
            return BaseConfig.AssetServer + resourcePath;
        }
    }

    private bool IsFirstPlayInStory {
        get {
            // True only for chapter 1, scene 1 while still Locked, which is when Play resets the
            // story's score and clear status.
            return IsFirstSceneInStory && Status == PlayStatus.Locked;
        }
    }

    private bool IsFirstSceneInStory {
        get {
            return (Chapter.Id == ChapterState.FirstId && Id == FirstId);
        }
    }

    private bool IsLastScene {
        get {
            // The scene whose Id equals the chapter's TotalScenesCount counts as the last one.
            return (Chapter.TotalScenesCount == Id);
        }
    }

    public bool IsPlayingLastEndingScene
    {
        get {
			var s = this.Chapter.Story;
            if (IsSpecialStory) {
                // Special stories show the ending on the last scene once the pre-ending is
                // cleared.
                return (s.PreEndingCleared && IsLastScene);
            }
            // Other stories do so only once an ending has been reached but not yet cleared.
            if (s.LastClearStatus != StoryState.ClearStatus.NotClear && !s.EndingCleared) {
                return IsLastScene;
            }
            return false;
        }
    }

    public bool ContainStill {
        get {
            // Only the last scene of a chapter that has a still carries it, and that is what sends
            // SetCleared through the StillGet step.
            return Chapter.ContainStill && this.IsLastScene;
        }
    }

    public ScenarioStill StillInfo {
        get { 
            return this.Chapter.StillInfo;
        }
    }

    // true でストーリー開始。false で再開
    public bool Play()
    {
        // Locked scenes become Playing and mark the story as playing; Playing and StillGet scenes
        // resume with true; only Cleared gives false.
        if (Status == PlayStatus.Locked) {
            if (IsFirstPlayInStory) {
                Story.ResetClearStatusAndScore();
            }
            Status = PlayStatus.Playing;
            Story.playStatus = StoryState.PlayStatus.Playing;
        } else if (Status == PlayStatus.Cleared) {
            Debug.LogError("This Scene[" + Id + "] has already cleared");
            return false;
        }
        
        return true;
    }

    private void AddScore(int score)
    {
        // The score is added to the chapter as well, so chapter totals follow scene totals.
        Score += score;
        if (Chapter != null) {
            Chapter.AddScore(score);
        }
    }

    public bool SetStillGetCleared()
    {
        return SetCleared(0);
    }

    /// <summary>
    /// A scene with a still needs two calls: for example SetCleared(10) on it goes Playing to
    /// StillGet and adds 10, then SetCleared(0) goes to Cleared with no score. Locked or Cleared
    /// scenes return false unchanged.
    /// </summary>
    public bool SetCleared(int score)
    {
        if (Status == PlayStatus.Playing) {
            if (ContainStill) {
                Status = PlayStatus.StillGet;
            } else {
                Status = PlayStatus.Cleared;
            }
            AddScore(score);
            Story.UpdateClearStatus();
            return true;
        } else if (Status == PlayStatus.StillGet) {
            Status = PlayStatus.Cleared;
            Story.UpdateClearStatus();
            return true;
        }
        Debug.LogWarning("SetSceneCleared:Invalid Scene State:" + Status);
        return false;
    }

    public void Reset()
    {
        // Returns the scene to Locked with no score; the chapter total is not lowered here.
        Score = 0;
        Status = PlayStatus.Locked;
    }
}
}
