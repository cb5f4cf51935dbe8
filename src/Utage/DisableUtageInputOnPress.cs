/*
 * Handles NGUI's OnPress to keep scenario input off while this object is held down.
 */
using UnityEngine;
using Utage;
using App.Controller;

namespace Utage
{
	public class DisableUtageInputOnPress : MonoBehaviour
	{
		AdvInputManager inputManager;

		void Awake()
		{
			inputManager = Controller<AdvController>.Instance.InputManager;
		}

		void OnPress(bool isDown)
		{
			if (isDown)
				inputManager.gameObject.SetActive(false);
			else
				inputManager.gameObject.SetActive(true);
		}
	}
}
