// Stand-in for NGUI's UIProgressBar and UISlider (NGUI not shipped): a 0..1 value that runs onChange when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	float currentValue = 1f;

	public float value
	{
		get { return currentValue; }
		set
		{
			float clamped = Mathf.Clamp01(value);
			if (currentValue == clamped)
				return;
			currentValue = clamped;
			if (enabled && gameObject.activeInHierarchy)
				EventDelegate.Execute(onChange);
		}
	}
}

public class UISlider : UIProgressBar { }
