/*
 * Gives static access to a larger MessageBox variant.
 */
using UnityEngine;
using System;

namespace App.Widget
{
	public class LargeMessageBox : MessageBox
	{
		public static LargeMessageBox Instance
		{
			get{return SingletonWidget<LargeMessageBox>.Instance;}
		}
		
		public static void ShowYesNo(string message, System.Action<Selection> callback_ = null)
		{
			// When no instance exists this does nothing and the callback is never called.
			if(Instance != null) Instance.ShowYesNoInternal(message, callback_);
		}
	}
}
