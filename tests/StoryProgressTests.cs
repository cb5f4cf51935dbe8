// Story progress (GameState, StoryState, ChapterState, SceneState): which scene is playable, how scenes clear,
// endings and the epilogue, names, ticket costs, resets, the server's play count, and saving.
using System;
using System.Collections.Generic;
using App.Data;
using App.Model;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class StoryProgressTests : EngineTest
{
	// Story 3 is special; a still sits in story 1's chapter 1. Scene counts differ so each rule shows.
	static StoryInfo Info(int id) => new StoryInfo {
		story_id = id, published_time = id, consume_ticket = 2, total_chapter = 3, scene_per_chapter = 2,
		normal_end_scene = 1, happy_end_scene = 3, epilogue_scene = 1, happy_end_favorability = 5,
		special_flag = id == 3 ? StoryInfo.SpecialFlag.True : StoryInfo.SpecialFlag.False,
	};

	/// <summary>
	/// Three stories and one still, id 7, in story 1's chapter 1.
	/// </summary>
	static GameState Load() => GameState.Load(new StoryInfoList(new[] { Info(1), Info(2), Info(3) }),
		new ScenarioStillList(new[] { new ScenarioStill { still_id = 7, story_id = 1, chapter = 1 } }));

	// As the server's yes to play_story does.
	static SceneState Play(GameState g, SceneState scene)
	{
		// An empty result and a no-op callback apply the server's answer without sending a
		// request.
		g.PlayStoryCallback(new PlayStoryResult(), r => { }, scene);
		return scene;
	}

	static SceneState Next(GameState g, int story = 1) => g.GetPlayableSceneCreateIfMissing(story);

	/// <summary>
	/// Plays and clears scene after scene (the score on the first) until the next one meets stop or the
	/// story is finished. Returns "label asset" a scene, with * where the ending's last scene was marked.
	/// </summary>
	static List<string> Run(GameState g, int score, Func<SceneState, bool> stop = null, int story = 1)
	{
		var played = new List<string>();
		// The cap of 20 ends any loop that never finishes; Finished is only checked after one
		// play, so an already finished story is replayed from its start.
		while (played.Count < 20 && !(played.Count > 0 && g.GetStory(story).Finished))
		{
			var scene = Next(g, story);
			if (stop != null && stop(scene))
				break;
			Play(g, scene);
			played.Add(scene.ScenarioLabel + " " + scene.ScenarioAssetName + (scene.IsPlayingLastEndingScene ? "*" : ""));
			// Only the first clear carries the score, so the story's total equals score.
			g.SetSceneCleared(played.Count == 1 ? score : 0);
			// A still scene stays in StillGet until its second clear.
			if (scene.Status == SceneState.PlayStatus.StillGet)
				g.SetSceneStillGetCleared();
		}
		return played;
	}

	[Theory]
	[InlineData(1, 4, StoryState.ClearStatus.NormalEnd,
		"c1s1 story1_1,c1s2 story1_1,c2s1 story1_2,c2s2 story1_2,c3s1n story1_3normal*")]
	[InlineData(1, 5, StoryState.ClearStatus.HappyEnd,
		"c1s1 story1_1,c1s2 story1_1,c2s1 story1_2,c2s2 story1_2,c3s1h story1_3happy,c3s2h story1_3happy,c3s3h story1_3happy*,eps1 story1_ep")]
	[InlineData(3, 9, StoryState.ClearStatus.SpecialEnd,
		"c1s1 story3_1,c1s2 story3_1,c2s1 story3_2,c2s2 story3_2,c3s1 story3_3,c3s2 story3_3*")]
	public void ScoreDecidesEndingScenesAndEpilogue(int story, int score, StoryState.ClearStatus end, string scenes)
	{
		// Score 4 is below happy_end_favorability 5, so story 1 ends after one normal scene: 2+2+1
		// = 5 scenes; score 5 gives three happy scenes and the epilogue, 8 in all; special story 3
		// plays its full 2+2+2.
		var g = Load();
		Assert.Equal(scenes.Split(','), Run(g, score, story: story));
		Assert.Equal(end, g.CurrentStory.LastClearStatus);
		Assert.Equal(StoryState.PlayStatus.Finished, g.CurrentStory.playStatus);
	}

	[Fact]
	public void ReplayAfterEndingStartsAtChapterOneAndWipesEndingAndScore()
	{
		var g = Load();
		Run(g, 4);
		// Playing again after the ending starts at c1s1 with one chapter, no ending and score 0.
		var scene = Play(g, Next(g));
		Assert.Equal("c1s1", scene.ScenarioLabel);
		Assert.Single(g.CurrentStory.Chapters);
		Assert.Equal(StoryState.ClearStatus.NotClear, g.CurrentStory.LastClearStatus);
		Assert.Equal(0, g.CurrentStory.Score);
	}

	[Fact]
	public void StillSceneGoesThroughStillGetAndScoresOnce()
	{
		var g = Load();
		// Stops after c1s1, cleared with score 1; scene 2 ends chapter 1, where the still sits.
		Run(g, 1, s => s.Id == 2);
		var scene = Play(g, Next(g));
		Assert.True(g.SetSceneCleared(2));
		Assert.Equal(SceneState.PlayStatus.StillGet, scene.Status);
		Assert.False(scene.Chapter.Cleared);
		Assert.True(g.SetSceneStillGetCleared());
		// The first clear adds 2 and returns true; the clear after StillGet returns false and its
		// 5 is ignored, so the score is 1+2 = 3.
		Assert.False(g.SetSceneCleared(5));
		Assert.Equal(SceneState.PlayStatus.Cleared, scene.Status);
		Assert.Equal(3, g.CurrentStory.Score);
	}

	static SceneState SceneIn(GameState g, string state)
	{
		// locked is the default: story 1's first unplayed scene; still got is cleared but waiting
		// in StillGet; epilogue and special are returned unplayed.
		switch (state)
		{
		case "playing": return Play(g, Next(g));
		case "still got":
			Run(g, 0, s => s.Id == 2);
			var still = Play(g, Next(g));
			g.SetSceneCleared(0);
			return still;
		case "epilogue":
			Run(g, 5, s => s.Chapter.IsEpilogue);
			return Next(g);
		case "special": return Next(g, 3);
		case "special started":
			Run(g, 0, s => s.Id == 2, 3);
			return Next(g, 3);
		default: return Next(g);
		}
	}

	[Theory]
	[InlineData("locked", 2)]
	[InlineData("playing", 0)]
	[InlineData("still got", 0)]
	[InlineData("epilogue", 0)]
	[InlineData("special", 2)]
	[InlineData("special started", 0)]
	public void OnlyScenesThatCostTicketsAskTheServer(string state, int cost)
	{
		var user = Serve();
		var g = Load();
		var scene = SceneIn(g, state);
		Assert.Equal(cost, scene.RequiredTicketsCount);
		AsyncResult result = null;
		g.PlayStory(r => result = r, scene);
		// Free scenes answer at once; paid ones answer only after the host runs the server
		// request, which takes one ticket, 10 to 9.
		Assert.Equal(cost == 0, result != null);
		Host.RunUntilIdle();
		Assert.True(result.Success);
		Assert.Equal(cost == 0 ? 10 : 9, user.ticket);
		Assert.Same(scene, g.CurrentScene);
		Assert.NotEqual(SceneState.PlayStatus.Locked, scene.Status);
	}

	[Theory]
	[InlineData(1, 3, 4, 10)] // another device played it since the count was recorded: no second charge
	[InlineData(1, 4, 4, 9)]
	[InlineData(2, 3, 4, 9)] // a count recorded for another scene counts as none
	public void ServerPlayCountAboveRecordedPlaysWithoutCharge(int recordedScene, int recorded, int server, int ticketsLeft)
	{
		var user = Serve();
		var g = Load();
		var scene = Next(g);
		// The first three numbers pick story, chapter and scene, the last is the recorded count.
		g.lastPlayStatus = new GameState.ScenePlayStatus(1, 1, recordedScene, recorded);
		user.PlayCounts[(1, 1, 1)] = server;
		AsyncResult result = null;
		g.PlayStory(r => result = r, scene);
		Host.RunUntilIdle();
		Assert.True(result.Success);
		Assert.Equal(SceneState.PlayStatus.Playing, scene.Status);
		Assert.Equal(ticketsLeft, user.ticket);
	}

	[Theory]
	[InlineData(3, 4, true)]
	[InlineData(4, 4, false)]
	public void StatusCheckPlaysSceneAlreadyPlayedElsewhereElseRecordsCount(int recorded, int server, bool played)
	{
		var user = Serve();
		var g = Load();
		var scene = Next(g);
		g.lastPlayStatus = new GameState.ScenePlayStatus(1, 1, 1, recorded);
		user.PlayCounts[(1, 1, 1)] = server;
		bool? answer = null;
		g.CheckServerStoryStatusWithUpdate(r => answer = r, scene);
		Host.RunUntilIdle();
		Assert.Equal(played, answer);
		Assert.Equal(played, scene.Status == SceneState.PlayStatus.Playing);
		// A fresh Load reads the saved count: kept at recorded when the scene was already played
		// elsewhere, else raised to the server's.
		Assert.Equal(played ? recorded : server, Load().GetPlayStatus(1, 1, 1).playCount);
	}

	[Fact]
	public void RefusedPlayLeavesSceneLocked()
	{
		var user = Serve();
		user.ticket = 0;
		var g = Load();
		var scene = Next(g);
		AsyncResult result = null;
		g.PlayStory(r => result = r, scene);
		Host.RunUntilIdle();
		// With no tickets the server refuses, the scene stays Locked and nothing becomes current.
		Assert.Equal(ErrorCode.NotEnoughTicket, result.ErrorCode);
		Assert.Equal(SceneState.PlayStatus.Locked, scene.Status);
		Assert.Null(g.CurrentScene);
	}

	[Theory]
	[InlineData(false, 0, 0)] // left mid-play: progress and score go
	[InlineData(true, 3, 4)]  // finished: kept
	public void StartingAnotherStoryResetsOnlyOneLeftMidPlay(bool finish, int chapters, int score)
	{
		var g = Load();
		// Stopping before chapter 2 leaves story 1 mid-play, so starting story 2 resets it to no
		// chapters and score 0.
		Run(g, 4, finish ? null : (Func<SceneState, bool>)(s => s.Chapter.Id == 2));
		Assert.Equal(!finish, g.WillCurrentStoryReset(Next(g, 2)));
		Play(g, Next(g, 2));
		Assert.Equal(2, g.CurrentStory.Id);
		Assert.Equal(chapters, g.GetStory(1).Chapters.Count);
		Assert.Equal(score, g.GetStory(1).Score);
	}

	[Fact]
	public void HappyEndHelpLiftsNormalEndToHappyEnd()
	{
		var user = Serve();
		var g = Load();
		Run(g, 0, s => s.Chapter.IsLastChapter);
		Assert.Equal(StoryState.ClearStatus.NormalEnd, g.CurrentStory.LastClearStatus);
		AsyncResult result = null;
		// The help costs two tickets, 10 to 8, saves HappyEnd and turns itself off; chapter 3 then
		// starts on c3s1h.
		g.ApplyHappyEndHelpAsync(r => result = r);
		Host.RunUntilIdle();
		Assert.True(result.Success);
		Assert.Equal(8, user.ticket);
		var loaded = Load().GetStory(1);
		Assert.Equal(StoryState.ClearStatus.HappyEnd, loaded.LastClearStatus);
		Assert.False(loaded.HappyEndHelpEnabled);
		Assert.Equal("c3s1h", Next(g).ScenarioLabel);
	}

	[Fact]
	public void LatestStorySkipsFinishedOnes()
	{
		var g = Load();
		// Story 3 has the highest published_time; once finished, story 2 is the latest.
		Assert.Equal(3, g.LatestStoryExceptFinished.Id);
		Run(g, 0, story: 3);
		Assert.Equal(2, g.LatestStoryExceptFinished.Id);
	}

	[Fact]
	public void SavedProgressLoadsBack()
	{
		var g = Load();
		Run(g, 5, s => s.Chapter.IsEpilogue);
		Play(g, Next(g));
		// Saved and loaded back: the epilogue scene still playing, HappyEnd, score 5 and the play
		// count 2.
		g.lastPlayStatus = new GameState.ScenePlayStatus(1, 3, 3, 2);
		g.Save();
		var loaded = Load();
		Assert.Equal("eps1", loaded.CurrentScene.ScenarioLabel);
		Assert.IsType<EpilogueState>(loaded.CurrentScene.Chapter);
		Assert.Equal(SceneState.PlayStatus.Playing, loaded.CurrentScene.Status);
		Assert.Equal(StoryState.ClearStatus.HappyEnd, loaded.CurrentStory.LastClearStatus);
		Assert.Equal(5, loaded.CurrentStory.Score);
		Assert.Equal(2, loaded.GetPlayStatus(1, 3, 3).playCount);
	}
}
