using UnityEngine;

using App.Model;

namespace App.Widget
{
	/// <summary>
	/// Where the played scene stands: chapter, scene and the chapter's scene count, and for the
	/// last chapter the ending being played. A panel leaves out any label it has no use for.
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
			SetText(chapterLabel, chapter.Id.ToString());
			SetText(sceneLabel, scene.Id.ToString());
			SetText(totalScenesLabel, chapter.TotalScenesCount.ToString());
			SetText(endingLabel, EndingText(scene));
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

		static void SetText(UILabel label, string text)
		{
			if(label != null)
				label.text = text;
		}
	}
}
