// Stand-in for NGUI's UIToggle (NGUI not shipped): a checkbox or tab; toggles of one group (not 0) switch each other off.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	static List<UIToggle> list = new List<UIToggle>();

	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool isActive;

	public bool value
	{
		get { return isActive; }
		set
		{
			// A tab of a group cannot be switched off by itself, only by another tab of the group.
			if (group == 0 || value)
				Set(value);
		}
	}

	void OnEnable() { list.Add(this); }

	void OnDisable() { list.Remove(this); }

	void OnClick()
	{
		if (enabled)
			value = !value;
	}

	void Set(bool state)
	{
		if (isActive == state)
			return;
		if (group != 0 && state)
		{
			foreach (UIToggle other in list.ToArray())
			{
				if (other != null && other != this && other.group == group)
					other.Set(false);
			}
		}
		isActive = state;
		EventDelegate.Execute(onChange);
	}
}
