// Stand-in for NGUI's EventDelegate (NGUI not shipped): an entry of a widget's callback list, from a delegate.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	internal Callback callback;

	public EventDelegate(Callback call)
	{
		callback = call;
	}

	/// <summary>
	/// Runs a copy of the list, so a callback may change the list itself.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate del in list.ToArray())
			del.callback();
	}
}
