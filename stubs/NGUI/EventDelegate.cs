// Stand-in for NGUI's EventDelegate (NGUI not shipped): an entry of a widget's callback list, from a delegate or a target's method name.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	internal Callback callback;

	public EventDelegate(Callback call)
	{
		callback = call;
	}

	/// <summary>
	/// Scene wiring as the inspector does it: a method without parameters, public or not, bound
	/// now so a misspelt name fails at wiring time.
	/// </summary>
	public EventDelegate(MonoBehaviour target, string methodName)
	{
		MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		if (method == null)
			throw new MissingMethodException(target.GetType().Name, methodName);
		callback = (Callback)Delegate.CreateDelegate(typeof(Callback), target, method);
	}

	public void Execute()
	{
		callback();
	}

	/// <summary>
	/// Runs a copy of the list, so a callback may change the list itself.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (del != null)
				del.Execute();
		}
	}
}
