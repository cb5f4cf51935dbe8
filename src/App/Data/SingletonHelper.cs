using UnityEngine;

namespace App.Data
{
	/// <summary>
	/// Finds the one live T. A cached instance that was destroyed, for example with its scene,
	/// compares equal to null, so the next call looks again.
	/// </summary>
	public static class SingletonHelper<T> where T : MonoBehaviour
	{
		private static T instance;

		/// <summary>
		/// When nothing is found and createIfMissing is set, a GameObject with T is made; dontDestroy
		/// then keeps that new object across level loads.
		/// </summary>
		public static T GetInstance(bool createIfMissing, bool dontDestroy)
		{
			if (instance == null)
			{
				instance = Object.FindObjectOfType<T>();
				if (instance == null && createIfMissing)
				{
					GameObject go = new GameObject(typeof(T).Name);
					if (dontDestroy)
					{
						Object.DontDestroyOnLoad(go);
					}
					instance = go.AddComponent<T>();
				}
			}
			return instance;
		}
	}
}
