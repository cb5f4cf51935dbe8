// Stand-in for NGUI's UIInput (NGUI not shipped): a text field; a host types by setting value and calling Submit().
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	string text = "";

	public string value
	{
		get { return text; }
		set
		{
			text = value ?? "";
			if (label != null)
				label.text = text;
		}
	}

	/// <summary>
	/// The Enter key: runs onSubmit while the field is shown.
	/// </summary>
	public void Submit()
	{
		if (enabled && gameObject.activeInHierarchy)
			EventDelegate.Execute(onSubmit);
	}
}
