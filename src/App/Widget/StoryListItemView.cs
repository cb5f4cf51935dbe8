using UnityEngine;

using App.Model;

namespace App.Widget
{
	/// <summary>
	/// One story in the summary: its name and description, a mark when it is new, and buttons that
	/// send OnPlayConfirm(this) and OnShowStoryLine(this) to the event handler.
	/// </summary>
	public class StoryListItemView : Widget
	{
		public UILabel titleLabel;
		public UILabel descriptionLabel;
		public GameObject newMark;
		public UIButton playButton;
		public UIButton storyLineButton;
		// Wired in the scene for the views that are not made by a StoryListView.
		public GameObject eventHandler;

		public StoryState Story { get; private set; }

		void Awake()
		{
			playButton.onClick.Add(new EventDelegate(OnPlay));
			storyLineButton.onClick.Add(new EventDelegate(OnStoryLine));
		}

		/// <summary>
		/// A null eventHandler_ keeps the one wired in the scene.
		/// </summary>
		public void Initialize(StoryState story, bool isNew, GameObject eventHandler_)
		{
			Story = story;
			if(eventHandler_ != null)
				eventHandler = eventHandler_;

			titleLabel.text = story.StoryInfo.story_name;
			descriptionLabel.text = story.StoryInfo.description;
			newMark.SetActive(isNew);
		}

		void OnPlay()
		{
			eventHandler.SendMessage("OnPlayConfirm", this, SendMessageOptions.DontRequireReceiver);
		}

		void OnStoryLine()
		{
			eventHandler.SendMessage("OnShowStoryLine", this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
