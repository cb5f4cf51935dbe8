/*
 * Turns a click on a mask panel into an OpenPanel request for its position on the collection
 * detail controller.
 */
using UnityEngine;
using App.Controller;

namespace App.Widget
{
	public class MaskingPanel : Widget 
	{
		public int panelPosition;   // 1~5

		void Start()
		{
			UIButton button = GetComponent<UIButton>();
			
			if (button != null)
			{
				// Registered only when a UIButton is on the same GameObject.
				button.onClick.Add(new EventDelegate(OnPanelSelect));
			}
		}
		
		public void OnPanelSelect()
		{
			Debug.Log("OnPanelSelect"+panelPosition);
			Controller<CollectionDetailController>.Instance.OpenPanel(panelPosition);
		}
	}
}
