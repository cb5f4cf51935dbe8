// Stand-in for NGUI's UIInput (NGUI not shipped): a text field; a host types by setting value and calling Submit().
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public UILabel label;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string text = "";

	public string value
	{
		get { return text; }
		set
		{
			value = value ?? "";
			if (text == value)
				return;
			text = value;
			if (label != null)
				label.text = text;
			Notify(onChange);
		}
	}

	/// <summary>
	/// The Enter key: runs onSubmit while the field is shown.
	/// </summary>
	public void Submit()
	{
		if (enabled && gameObject.activeInHierarchy)
			Notify(onSubmit);
	}

	void Notify(List<EventDelegate> list)
	{
		if (current != null)
			return;
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = null; }
	}
}
