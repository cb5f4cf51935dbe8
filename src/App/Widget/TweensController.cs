/*
 * Plays every child tween from its start when shown and deactivates the object to close. The child
 * tweens are collected afresh on each enable.
 */
using UnityEngine;
using System.Collections.Generic;

namespace App.Widget
{
	public class TweensController : MonoBehaviour
	{
		private List<UITweener> tweens = new List<UITweener>();

		void OnEnable()
		{
			tweens.Clear();
			tweens.AddRange(gameObject.GetComponentsInChildren<UITweener>());
		}

		public void Play()
		{
			foreach (var tween in tweens)
			{
				tween.ResetToBeginning();
				tween.PlayForward();
			}

			gameObject.SetActive(true);
		}

		public void Close()
		{
			gameObject.SetActive(false);
		}
	}
}
