using UnityEngine;

using App.Model;

namespace App.Widget
{
	/// <summary>
	/// Where the played scene stands: chapter, scene and the chapter's scene count, and for the
	/// last chapter the ending being played.
	/// </summary>
	public class PlayInfoPanel : MonoBehaviour
	{
		public UILabel chapterLabel;
		public UILabel sceneLabel;
		public UILabel totalScenesLabel;
		public UILabel endingLabel;

		public void Show(SceneState scene)
		{
			ChapterState chapter = scene.Chapter;
			chapterLabel.text = chapter.Id.ToString();
			sceneLabel.text = scene.Id.ToString();
			totalScenesLabel.text = chapter.TotalScenesCount.ToString();
			endingLabel.text = EndingText(scene);
			gameObject.SetActive(true);
		}

		public void Close()
		{
			gameObject.SetActive(false);
		}

		// Empty before the last chapter; the special story's single ending is not named either.
		static string EndingText(SceneState scene)
		{
			ChapterState chapter = scene.Chapter;
			if(chapter.IsEpilogue)
				return Localization.Get("label_epilogue");
			if(!chapter.IsLastChapter || scene.Story.IsSpecial)
				return string.Empty;
			return Localization.Get(scene.Story.IsHappyEnd ? "label_happy_end" : "label_normal_end");
		}
	}
}
