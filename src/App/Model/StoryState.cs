/*
 * Keeps one story's saved progress (score, play status, last clear status and its ChapterState
 * list) together with StoryInfo and still data that are attached after construction or loading and
 * are not saved. Most progress flags are recomputed on every read by counting cleared chapters
 * against StoryInfo.total_chapter, so StoryInfo must be set before nearly any property is read.
 * Play moves through GetPlayableSceneCreateIfMissing, which resumes or creates a chapter.
 * UpdateClearStatus turns the cleared count and the score into an ending once all but the final
 * chapter are cleared. A cleared happy end raises the chapter total by one for the epilogue.
 */
using ZDatabase;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
namespace App.Model {
	public class StoryState : AppModel {
		// 端末に保存される変数
		public int Id;
		public int Score = 0;
		public enum PlayStatus {
			NotPlay,
			Playing,
			Finished,
		}
		/// <summary>
		/// Within this class only UpdateClearStatus writes it, and only to Finished; the reset
		/// methods leave it unchanged.
		/// </summary>
		public PlayStatus playStatus = PlayStatus.NotPlay;
		/// <summary>
		/// Kept in creation order; lookups sort or filter by Id instead of relying on list
		/// position.
		/// </summary>
		public List<ChapterState> Chapters = new List<ChapterState>();
		/// <summary>
		/// Restored to true by ResetChapters; nothing in this class reads it.
		/// </summary>
		public bool HappyEndHelpEnabled = true;

		public enum ClearStatus {
			NotClear,
			NormalEnd,
			HappyEnd,
			SpecialEnd,
		}
		
		// 端末に保存しない
		[XmlIgnore]
		public StoryInfo StoryInfo { get; private set; }
		[XmlIgnore]
		public List<ScenarioStill> StillInfos { get; private set; }
		
		/// <summary>
		/// Leaves StoryInfo and StillInfos null, so SetStoryInfo is needed before the derived
		/// properties are read, and UpdateChildrenParent re-points the chapters at this instance.
		/// </summary>
		public StoryState() {}

		public StoryState(StoryInfo storyInfo, List<ScenarioStill> stillInfoList) {
			this.Id = storyInfo.story_id;
			this.SetStillInfoList(stillInfoList);
			this.SetStoryInfo(storyInfo);
		}

		public void SetStillInfoList(List<ScenarioStill> stillInfoList) {
			this.StillInfos = stillInfoList;
		}

		public void SetStoryInfo(StoryInfo storyInfo) {
			this.StoryInfo = storyInfo;
		}

		public bool IsSpecial { get{
			return this.StoryInfo.IsSpecial;
		}}

		public bool IsHappyEnd { get{
			return this.LastClearStatus == ClearStatus.HappyEnd; 
		}}
		
		public bool IsNormalEnd { get{
			return this.LastClearStatus == ClearStatus.NormalEnd; 
		}}
		
		public bool IsSpecialEnd { get{
			return this.LastClearStatus == ClearStatus.SpecialEnd; 
		}}

		public bool IsSomethingEnd { get { 
			return this.LastClearStatus != ClearStatus.NotClear; 
		}}

		public bool IsPlayingHappyEnd { get { 
			return this.IsHappyEnd && this.IsPlayingEnding;
		}}

		public bool IsPlayingNormalEnd { get { 
			return this.IsNormalEnd && this.IsPlayingEnding;
		}}

		public bool IsPlayingEpilogue { get { 
			return this.EpilogueNow && this.ExistsEpilogue;
		}}

		/// <summary>
		/// True while the final regular chapter is in progress: enough chapters cleared, exactly
		/// total_chapter chapters created, and the newest still playing. For example, with
		/// total_chapter 5 it holds when four chapters are cleared and chapter 5 is playing.
		/// </summary>
		public bool IsPlayingEnding { get { 
			return this.PreEndingCleared && this.Chapters.Count == this.StoryInfo.total_chapter && this.LastChapter.IsPlaying;
		}} 

		/// <summary>
		/// With no chapters the story has not started. Otherwise it is playing if the highest-Id
		/// chapter is in progress, or that chapter is cleared and another (epilogue included)
		/// remains, e.g. chapter 3 cleared of 5 gives next Id 4 &lt;= 5, or that chapter has no
		/// unlock scene and is not the first.
		/// </summary>
		public bool IsPlaying { get{ 
			ChapterState lastChapter = this.LastChapter;
			if( lastChapter == null)
				return false;
			
			return lastChapter.IsPlaying 
				||(lastChapter.Cleared && 
					this.NextChapterId <= this.TotalChapterWithEpilogue) 
				|| (lastChapter.UnlockSceneExists ==false && lastChapter.IsFirstChapter == false);
		}}

		public bool IsVirgin { get{ 
			return this.playStatus == PlayStatus.NotPlay;
		}}

		/// <summary>
		/// Highest Id, not the last one added; null when the list is empty.
		/// </summary>
		private ChapterState LastChapter { get {
			var chapters = this.Chapters.OrderByDescending(n => n.Id);
			if(chapters.Count() == 0)
				return null;
			return chapters.First();
		}}

		/// <summary>
		/// Special stories never qualify; otherwise the score must reach happy_end_favorability,
		/// e.g. with a threshold of 100 a score of 100 qualifies and 99 does not.
		/// </summary>
		private bool IsSatisfyHappyEnd { get {
			if(this.IsSpecial)
				return false;
			if(this.Score < this.StoryInfo.happy_end_favorability)
				return false;
			return true;
		}}

		/// <summary>
		/// As a public read/write property it is saved by XmlSerializer with the fields;
		/// ResetChapters keeps it and only ResetClearStatusAndScore clears it.
		/// </summary>
		public ClearStatus LastClearStatus { get; set; }

		/// <summary>
		/// Counts cleared chapters against total_chapter - 1, e.g. four of five.
		/// </summary>
		public bool PreEndingCleared { get {
			var clearedChapters = this.Chapters.Where(n => n.Cleared);
			int preChapterCount = this.StoryInfo.total_chapter - 1; 
			
			if(clearedChapters.Count() >= preChapterCount)
				return true;
			return false;
		}}

		private bool Cleared { get {
			var clearedChapters = this.Chapters.Where(n => n.Cleared);
			if(clearedChapters.Count() >= this.StoryInfo.total_chapter)
				return true;
			return false;
		}}

		public bool EpilogueFinished { get {
			return this.AllChaptersCleared && this.EpilogueNow;
		}}

		/// <summary>
		/// Uses the epilogue-inclusive total and an exact match: with total_chapter 5 after a happy
		/// end, five cleared chapters give false and six give true.
		/// </summary>
		public bool AllChaptersCleared { get {
			int totalChapterCount = this.TotalChapterWithEpilogue;

			var clearedChapters = this.Chapters.Where(n => n.Cleared);
			if(clearedChapters.Count() == totalChapterCount)
				return true;
			return false;
		}}
			
		/// <summary>
		/// Also true for a story that was cleared earlier and then reset down to at most one
		/// chapter.
		/// </summary>
		public bool Finished { get {
			return this.AllChaptersCleared ||this.IsClearedAndResetedChapters;
		}}

		/// <summary>
		/// For example, total_chapter 5 gives 6 once a happy end is cleared and 5 otherwise.
		/// </summary>
		public int TotalChapterWithEpilogue { get{
			return this.EpilogueNow ? this.StoryInfo.total_chapter + 1 : this.StoryInfo.total_chapter;
		}}
			
		public bool HappyEndCleared { get { return this.Cleared && this.IsHappyEnd; }}
		public bool NormalEndCleared { get { return this.Cleared && this.IsNormalEnd; }}
		public bool SpecialEndCleared { get { return this.Cleared && this.IsSpecialEnd; }}
		public bool EndingCleared { get { return 
			this.HappyEndCleared ||
			this.NormalEndCleared ||
			this.SpecialEndCleared;
		}}
		/// <summary>
		/// Depends only on Cleared and LastClearStatus, not on AllChaptersCleared, so these
		/// properties do not call each other in a loop.
		/// </summary>
		public bool EpilogueNow { get{
			return this.HappyEndCleared;
		}}
		
		/// <summary>
		/// LastClearStatus survives ResetChapters, so a set status with zero or one chapter marks a
		/// cleared story being played again.
		/// </summary>
		public bool IsClearedAndResetedChapters { get { 
			return this.LastClearStatus != ClearStatus.NotClear && this.Chapters.Count <= 1;
		}}

		/// <summary>
		/// The empty check comes first because LastChapter is null then; otherwise the result is
		/// one past the highest Id, e.g. chapters 1 to 3 give 4.
		/// </summary>
		private int NextChapterId {
			get { 
			if(this.Chapters.Count() == 0)
				return 1;
			return this.LastChapter.Id + 1;
		}}

		/// <summary>
		/// For example, Id 12 gives "story12.android.unity3d".
		/// </summary>
		public string AssetBundleName {
			get { return "story" + this.Id + ".android.unity3d";}
		}

		private bool ExistsEpilogue { get {
			foreach(var chapter in this.Chapters) {
				if(chapter.IsEpilogue)
					return true;
			}
			return false;
		}} 

		/// <summary>
		/// After a happy end is cleared the chapter is built as an EpilogueState, and only if no
		/// epilogue exists yet; before that, ids above total_chapter are refused. A refusal logs an
		/// error and returns null without touching Chapters.
		/// </summary>
		public ChapterState CreateChapter(int chapterId) {
			ChapterState chapter = null;
			if(this.EpilogueNow){
				if(this.ExistsEpilogue) {
					Debug.LogError("StoryState::CreateChapter: epilogue is exists.");
					return null;
				}
				chapter = new EpilogueState(chapterId, this);
			}else {
				if(chapterId > this.StoryInfo.total_chapter){
					Debug.LogError("StoryState::CreateChapter: chapterId is too large.");
					return null;
				}
				chapter = new ChapterState(chapterId, this);
			}
			
			this.Chapters.Add(chapter);
			return chapter;
		}

		public ChapterState GetChapter(int chapterId) {
			var searchResult = this.Chapters.Where(n => n.Id == chapterId);
			if(searchResult.Count() == 0)
				return null;
			return searchResult.First();
		}
		
		/// <summary>
		/// When every chapter, epilogue included, is cleared, the list is emptied first (score and
		/// clear status kept) so play restarts at chapter 1. Otherwise the lowest-Id uncleared
		/// chapter is resumed or the next Id is created, which can be null if CreateChapter refuses
		/// it.
		/// </summary>
		public ChapterState GetPlayableChapterCreateIfMissing() {
			if(this.AllChaptersCleared) 
				this.ResetChapters();

			var unclearedChapters = this.Chapters.Where(n => n.Cleared == false).OrderBy(n => n.Id);
			if(unclearedChapters.Count() == 0)
				return this.CreateChapter(this.NextChapterId);
			return unclearedChapters.First();
		}

		public SceneState GetPlayableSceneCreateIfMissing() {
			var playableChapter = this.GetPlayableChapterCreateIfMissing();
			
			// No chapter could be provided, so there is no scene either.
			if(playableChapter == null)
				return null;
			return playableChapter.GetPlayableSceneCreateIfMissing();
		}

		public void AddScore(int score) {
			this.Score += score;
		}
		
		public bool IsSameStory(SceneState scene) {
			if(this.Id == scene.Story.Id)
				return true;
			return false;
		}

		/// <summary>
		/// Does nothing until all but the final chapter are cleared. Non-special stories get
		/// HappyEnd or NormalEnd from the score at that point, before the final chapter is played;
		/// special stories get SpecialEnd only once every chapter is cleared. Finished is checked
		/// after the status is set because a HappyEnd adds the epilogue: with total_chapter 5 and
		/// five chapters cleared, it is not yet finished.
		/// </summary>
		public void UpdateClearStatus() {
			if(this.PreEndingCleared == false)
				return;
			
			if(this.IsSpecial) {
				if(this.AllChaptersCleared)
					this.LastClearStatus = ClearStatus.SpecialEnd;
			}else if(this.IsSatisfyHappyEnd)
				this.LastClearStatus = ClearStatus.HappyEnd;
			else
				this.LastClearStatus = ClearStatus.NormalEnd;

			if(this.AllChaptersCleared){
				this.playStatus = PlayStatus.Finished;
				Debug.Log("Story.playStatus = "+this.playStatus);
			}
		}
		
		// チャプターを全て削除して、ゲーム進行状況をリセットする
		public void ResetChapters() {
			this.HappyEndHelpEnabled = true;
			// LastClearStatus and Score stay as they are, which IsClearedAndResetedChapters relies
			// on.
			this.Chapters.Clear();
		}
		
		// チャプターを全て削除して、ゲーム進行状況をリセットする
		// さらに、クリア済み判定とスコアをリセットする
		public void ResetAll() {
			this.ResetChapters();
			this.ResetClearStatusAndScore();
		}

		public void ResetClearStatusAndScore() {
			this.LastClearStatus = ClearStatus.NotClear;
			this.Score = 0;
		}
		
		/// <summary>
		/// Matches both the chapter and this story's Id; null when no list was set or nothing
		/// matches.
		/// </summary>
		public ScenarioStill GetStillInfo(int chapterId) {
			if(this.StillInfos == null)
				return null;
			
			var searchResult = this.StillInfos.Where(n => n.chapter == chapterId && n.story_id == this.Id);
			if(searchResult.Count() == 0)
				return null;
			return searchResult.First();
		}

		/// <summary>
		/// Sets Story on each chapter in the list to this instance, covering chapters that were not
		/// created through CreateChapter here.
		/// </summary>
		public void UpdateChildrenParent() {
			foreach(var chapter in this.Chapters){
				chapter.Story = this;
			}
		}
	}
}
