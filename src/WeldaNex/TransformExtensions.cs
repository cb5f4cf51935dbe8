using UnityEngine;

namespace WeldaNex
{
	public static class TransformExtensions
	{
		/// <summary>
		/// Destroys every child. Each is detached first, so a grid laid out in the same frame no
		/// longer counts it.
		/// </summary>
		public static void RemoveChildren(this Transform parent)
		{
			for (int i = parent.childCount - 1; i >= 0; i--)
			{
				Transform child = parent.GetChild(i);
				child.parent = null;
				Object.Destroy(child.gameObject);
			}
		}

		/// <summary>
		/// Puts the object under this transform with the local position it had, e.g. a freshly
		/// instantiated prefab keeps its own layout inside the new parent.
		/// </summary>
		public static void AddChild(this Transform parent, GameObject child)
		{
			Transform t = child.transform;
			Vector3 localPosition = t.localPosition;
			t.parent = parent;
			t.localPosition = localPosition;
		}

		public static void SetLocalPositionY(this Transform transform, float y)
		{
			Vector3 position = transform.localPosition;
			position.y = y;
			transform.localPosition = position;
		}

		public static void MoveLocalPositionY(this Transform transform, float delta)
		{
			SetLocalPositionY(transform, transform.localPosition.y + delta);
		}
	}
}
