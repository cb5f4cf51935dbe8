/*
 * Turns scenario input off while the pointer hovers over this NGUI button and back on when the
 * hover ends. It reacts only when the button state changes.
 */
using UnityEngine;
using Utage;
using App.Controller;

namespace Utage
{
	public class DisableUtageInputOnHover : MonoBehaviour
	{
		AdvInputManager inputManager;
		UIButton button;
		UIButtonColor.State lastButtonState;

		void Awake()
		{
			inputManager = Controller<AdvController>.Instance.InputManager;
			button = GetComponent<UIButton>();
			lastButtonState = button.state;
		}

		void Update()
		{
			if ((inputManager != null) && (button != null))
			{
				UIButtonColor.State state = button.state;
				if (state != lastButtonState)
				{
					// Moving from Hover to any other state, such as Pressed, turns input back on.
					if (state == UIButtonColor.State.Hover)
						inputManager.gameObject.SetActive(false);

					else if (lastButtonState == UIButtonColor.State.Hover)
						inputManager.gameObject.SetActive(true);

					lastButtonState = state;
				}
			}
		}
	}
}
