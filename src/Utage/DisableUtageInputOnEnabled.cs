/*
 * While this object is active, it keeps the scenario input manager off and, during a choice,
 * disables the colliders on the selection buttons. When the object is disabled, both are restored.
 */
using UnityEngine;
using Utage;
using App.Controller;
using App.Widget;

namespace Utage
{
	public class DisableUtageInputOnEnabled : MonoBehaviour
	{
		GameObject inputManager;
		AdvUiSelectionManager uiSelectionManager;
		AdvSelectionManager selectionManager;

		void Awake()
		{
			// Caches the AdvController's managers in Awake, so that controller must already exist
			// at that point.
			inputManager = Controller<AdvController>.Instance.InputManager.gameObject;
			uiSelectionManager = Controller<AdvController>.Instance.UiSelectionManager;
			selectionManager = Controller<AdvController>.Instance.Engine.SelectionManager;
		}

		void OnDisable()
		{
			// While the registration box is open, disabling any other object with this component
			// leaves input blocked. Only the registration box itself restores input.
			if ((SingletonWidget<RegistrationBox>.Instance.Active) && (GetComponent<RegistrationBox>() == null))
				return;

			if (inputManager != null)
				inputManager.SetActive(true);

			if (selectionManager.IsWaitSelect)
				SetSelectionsEnabled(true);
		}

		void Update()
		{
			if ((inputManager != null) && (inputManager.activeSelf))
				inputManager.SetActive(false);

			if (selectionManager.IsWaitSelect)
				SetSelectionsEnabled(false);
		}

		void SetSelectionsEnabled(bool enabled)
		{
			if (uiSelectionManager != null)
			{
				BoxCollider2D[] colliders = uiSelectionManager.GetComponentsInChildren<BoxCollider2D>();
				if (colliders != null)
				{
					foreach (BoxCollider2D collider in colliders)
					{
						collider.enabled = enabled;
					}
				}
			}
		}
	}
}
