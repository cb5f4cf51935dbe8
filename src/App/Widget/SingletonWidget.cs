using System.Linq;
using UnityEngine;

namespace App.Widget
{
	/// <summary>
	/// A widget of which a scene holds one. Widgets are hidden by deactivating their GameObject and
	/// may never have been active (so never Awake), hence Instance searches inactive objects too.
	/// </summary>
	public class SingletonWidget<T> : Widget
		where T : MonoBehaviour
	{
		static T instance;

		public static T Instance
		{
			get
			{
				// A destroyed widget (left with its scene) compares equal to null and is looked up again.
				if(instance == null)
				{
					// Exact type only: MessageBox.Instance is not the LargeMessageBox beside it.
					instance = Resources.FindObjectsOfTypeAll<T>().FirstOrDefault(w => w.GetType() == typeof(T));
				}
				return instance;
			}
		}
	}
}
