/*
 * Shows the scenario backlog as a scrolling list. Each time it opens it rebuilds one item view per
 * backlog entry, and it clears them on close.
 */
using UnityEngine;

using Utage;

using WeldaNex;

namespace App.Widget
{
	public class BacklogBox : SingletonWidget<BacklogBox>
	{
		public GameObject backlogItemViewPrefab;
		public UIGrid grid;
		AdvEngine engine;

		AdvEngine Engine
		{
			get
			{
				return engine ?? (engine = FindObjectOfType<AdvEngine>());
			}
		}

		AdvBacklogManager BacklogManager
		{
			get { return Engine.BacklogManager; }
		}

		void Initialize()
		{
			// Existing children are cleared first so that reopening does not stack a second copy
			// of every entry.
			grid.transform.RemoveChildren();

			foreach (var backlog in BacklogManager.Backlogs)
			{
				GameObject instance = (GameObject)Instantiate(backlogItemViewPrefab);
				BacklogItemView itemView = instance.GetComponent<BacklogItemView>();
				itemView.Initialize(backlog);
				grid.transform.AddChild(instance);
			}

			// Lays out the newly added items in the grid.
			grid.Reposition();
		}

		public void Show()
		{
			gameObject.SetActive(true);
			Initialize();
			GetComponentInChildren<UIScrollView>().ResetPosition();
		}

		public void Close()
		{
			grid.transform.RemoveChildren();
			gameObject.SetActive(false);
		}
	}
}
