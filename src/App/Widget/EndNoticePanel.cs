/*
 * Shows one of four end-of-story notices at a time and switches two groups of other objects
 * whenever it does.
 */
using UnityEngine;
using App.Controller;

namespace App.Widget
{
	public class EndNoticePanel : SingletonWidget<EndNoticePanel>
	{
		public GameObject happyEndPlaying;
		public GameObject normalEndPlaying;
		public GameObject endingCleared;
		public GameObject epilogueCleared;
		public GameObject[] disableTarget; 
		public GameObject[] enableTarget; 

		public void ShowHappyEndPlaying()
		{
			// Every Show method hides all four notices first, so only the requested one is active
			// afterwards.
			Reset();
			happyEndPlaying.gameObject.SetActive(true);
			EnableObjects();
		}

		public void ShowNormalEndPlaying()
		{
			Reset();
			normalEndPlaying.gameObject.SetActive(true);
			EnableObjects();
		}
		
		public void ShowEndingCleared()
		{
			Reset();
			endingCleared.gameObject.SetActive(true);
			EnableObjects();
		}
		
		public void ShowEpilogueCleared()
		{
			Reset();
			epilogueCleared.gameObject.SetActive(true);
			EnableObjects();
		}

		public void Reset()
		{
			happyEndPlaying.gameObject.SetActive(false);
			normalEndPlaying.gameObject.SetActive(false);
			endingCleared.gameObject.SetActive(false);
			epilogueCleared.gameObject.SetActive(false);
		}
		
		/// <summary>
		/// Disables run before enables, so an object listed in both arrays ends active; either
		/// array may be null, and Reset does not undo these changes.
		/// </summary>
		private void EnableObjects() {
			if(disableTarget != null)
			foreach(var obj in disableTarget) {
				obj.SetActive(false);
			}
			if(enableTarget != null)
			foreach(var obj in enableTarget) {
				obj.SetActive(true);
			}
		}
	}
}
