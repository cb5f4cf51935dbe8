/*
 * Tracks play progress for one chapter of a story: its scenes, its score and its parent
 * StoryState, from which it derives scene counts and ending choice. CreateScene adds scenes on
 * demand and caps ids at TotalScenesCount. GetPlayableSceneCreateIfMissing returns the lowest-id
 * unfinished scene, or creates the next one. AddScore passes points up to the parent story. The
 * parent link is not written by XmlSerializer, so after deserialization Story must be assigned
 * before any property that reads it (IsLastChapter, TotalScenesCount, Cleared, StillInfo) is used.
 */
using System.Xml.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace App.Model
{
	/// 章（プレイ状況管理クラス）
	[XmlInclude(typeof(EpilogueState))]
	public class ChapterState : AppModel
	{
		/// <summary>
		/// Compared only in IsFirstChapter; scene ids also start at 1, but that comes from
		/// NextSceneId.
		/// </summary>
		public const int FirstId = 1;

		public int Id;
		public List<SceneState> Scenes = new List<SceneState>();
		public int Score;

		/// <summary>
		/// Private, so XmlSerializer skips it; it is restored only through the Story setter or the
		/// two-argument constructor.
		/// </summary>
		private StoryState _parent;

		public ChapterState()
		{
		}

		/// デシリアライズ時はこちらを呼ばれない！
		/// Story::AfterDeserialize参照のこと。
		public ChapterState(int id_, StoryState parent_)
		{
			Id = id_;
			_parent = parent_;
		}
		
		/// 章がクリアされているか
		[XmlIgnore]
		public bool Cleared
		{
			get
			{
				// Cleared counts scenes whose status is Cleared and compares that count with the
				// expected total; e.g. with scene_per_chapter 5, five cleared scenes give true and
				// four give false.
				IEnumerable<SceneState> items = from n in Scenes where (n.Status == SceneState.PlayStatus.Cleared) select n;
				if(items.Count() >= TotalScenesCount)
				{
					return true;
				}

				return false;
			}
		}

		/// ChapterStateの親StoryStateオブジェクト
		[XmlIgnore]
		public StoryState Story
		{
			get
			{
				return _parent;
			}
			set
			{
				_parent = value;
				//ネストしているのでわざわざこっちでセットする
				foreach(SceneState scene in Scenes)
				{
					scene.Chapter = this;
				}
			}
		}

		/// 次に作成されるSceneのId.
		private int NextSceneId
		{
			get
			{
				if(Scenes.Count() == 0)
				{
					return 1;
				}
				else
				{
					// Uses the highest existing id plus one, not the count, so gaps are not
					// refilled; ids 1, 2 and 4 give 5.
					return Scenes.OrderByDescending(n => n.Id).First().Id + 1;
				}
			}
		}

		/// 最終章か
		public bool IsLastChapter
		{
			get
			{
				// Needs Story and its StoryInfo set; true when Id equals total_chapter.
				return Story.StoryInfo.total_chapter == this.Id;
			}
		}

		/// 最初の章か
		public bool IsFirstChapter
		{
			get
			{
				return (this.Id == ChapterState.FirstId);
			}
		}

		/// 章に含まれるシーンの個数
		public int TotalScenesCount
		{
			get
			{
				// The last chapter of a non-special story is checked before the epilogue test, so
				// it takes the happy or normal ending count; only other chapters reach the
				// epilogue branch.
				if(IsLastChapter && !Story.IsSpecial)
				{
					if(Story.IsHappyEnd)
					{
						return Story.StoryInfo.happy_end_scene;
					}
					else
					{
						return Story.StoryInfo.normal_end_scene;
					}
				}
				else if(IsEpilogue)
				{
					return Story.StoryInfo.epilogue_scene;
				}
				else
				{
					return Story.StoryInfo.scene_per_chapter;
				}
			}
		}

		/// プレイ中の章か
		public bool IsPlaying
		{
			get
			{
				// Playing means at least one scene is not Locked and the chapter is not yet
				// cleared; a chapter with no scenes is never playing.
				return (UnlockSceneExists && !Cleared);
			}
		}

		/// 配置済みのシーンが存在するか
		public bool UnlockSceneExists
		{
			get
			{
				int unlockCount = Scenes.Where(n => (n.Status != SceneState.PlayStatus.Locked)).Count();
				return (unlockCount != 0);
			}
		}

		/// エピローグ章か
		public bool IsEpilogue
		{
			get
			{
				return (this is EpilogueState);
			}
		}

		/// この章に対応したストーリスチル情報があるか
		public ScenarioStill StillInfo {
			get
			{
				// May be null when the story has no still for this chapter id, which is what
				// ContainStill tests.
				return this.Story.GetStillInfo(this.Id);
			}
		}

		public bool ContainStill
		{
			get
			{
				return (this.StillInfo != null);
			}
		}
		
		/// 指定したIDのシーンを作成する
		public SceneState CreateScene(int sceneId)
		{
			// Only the upper bound is checked; an id above the total logs an error, adds nothing
			// and returns null.
			if(sceneId > TotalScenesCount)
			{
				Debug.LogError("ChapterState::CreateScene: sceneId is too large.");
				return null;
			}

			SceneState scene = new SceneState(sceneId, this);
			Scenes.Add(scene);

			return scene;
		}

		/// あるSceneのIdが一致するSceneオブジェクトを返す
		public SceneState GetScene(int sceneId)
		{
			IEnumerable<SceneState> items = from n in Scenes where (n.Id == sceneId) select n;

			if(items.Count() == 0)
			{
				return null;
			}
			else
			{
				return items.First();
			}
		}
		
		/// プレイ可能なシーンを返す
		/// 無い場合は次のシーンオブジェクトを作成して返す
		public SceneState GetPlayableSceneCreateIfMissing()
		{
			// Locked and StillGet scenes count as playable along with Playing ones; ordering by id
			// means the earliest such scene wins.
			IEnumerable<SceneState> items = (
				from n in Scenes
					where
					(
						 n.Status == SceneState.PlayStatus.Playing
						 || n.Status == SceneState.PlayStatus.Locked
						 || n.Status == SceneState.PlayStatus.StillGet
					)
					orderby n.Id ascending select n
			);

			if(items.Count() == 0)
			{
				// Can return null: once all 5 of 5 scenes are cleared, NextSceneId is 6, which
				// CreateScene rejects.
				return CreateScene(this.NextSceneId);
			}
			else
			{
				return items.First();
			}
		}
		
		/// 得点を加算
		public void AddScore(int score)
		{
			Score += score;

			// The story total moves with the chapter score; without a parent only the chapter
			// score changes.
			if(_parent != null)
			{
				_parent.AddScore(score);
			}
		}

		public void Reset()
		{
			// Only this chapter and its scenes are reset; the parent story's score is not reduced
			// here.
			Score = 0;

			foreach(SceneState scene in Scenes)
			{
				scene.Reset();
			}
		}
	}

	/// <summary>
	/// Has no members of its own; its type alone makes IsEpilogue true, and the XmlInclude on
	/// ChapterState lets it survive XML round trips.
	/// </summary>
	public class EpilogueState : ChapterState
	{
		public EpilogueState()
		{

		}

		public EpilogueState(int id_, StoryState parent_)
			:
			base(id_, parent_)

		{

		}
	}
}
