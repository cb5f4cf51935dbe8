using UnityEngine;

namespace WeldaNex
{
	public static class GameObjectUtil
	{
		/// <summary>
		/// For a T that must exist once: called from T's Awake, it destroys the given object when
		/// another live T already exists, and returns true.
		/// </summary>
		public static bool DestroyIfAlreadyExists<T>(GameObject self) where T : Component
		{
			foreach (T other in Object.FindObjectsOfType<T>())
			{
				if (other.gameObject != self)
				{
					Object.Destroy(self);
					return true;
				}
			}
			return false;
		}

		public static void SetEnabledAll(GameObject[] objects, bool enabled)
		{
			foreach (GameObject obj in objects)
			{
				obj.SetActive(enabled);
			}
		}
	}
}
