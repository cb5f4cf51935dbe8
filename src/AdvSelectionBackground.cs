/*
 * Shows the sprite only while the selection manager is waiting for a choice. It checks once per
 * frame in LateUpdate and finds the manager on first use.
 */
using UnityEngine;

using Utage;

using App.Controller;

public class AdvSelectionBackground : MonoBehaviour
{
	AdvSelectionManager selectionManager;

	public AdvSelectionManager SelectionManager
	{
		get
		{
			return selectionManager ?? (selectionManager = FindObjectOfType<AdvSelectionManager>());
		}
	}

	public SpriteRenderer sprite;

	void LateUpdate()
	{
		if (SelectionManager.IsWaitSelect)
		{
			if (!sprite.enabled) sprite.enabled = true;
		}
		else
		{
			if (sprite.enabled) sprite.enabled = false;
		}
	}
}
