// Stand-in for NGUI's UIButtonColor and UIButton (NGUI not shipped): the button state and the click a host performs.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
	}

	// The host only taps, so nothing hovers.
	public State state { get; }
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public bool isEnabled { get { return enabled; } }

	/// <summary>
	/// The host's tap. As under NGUI's camera, OnClick goes to every script on the object, this
	/// button's own OnClick running the onClick list; a hidden or disabled button takes no tap.
	/// </summary>
	public void Click()
	{
		if (gameObject.activeInHierarchy && isEnabled)
			gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}

	void OnClick()
	{
		EventDelegate.Execute(onClick);
	}
}
