// Stand-in for Unity's engine (not rebuilt): GameObject and Transform (hierarchy, active state, components, SendMessage).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool isPrefab, keepOnLoad;
		internal bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = Attach(new Transform());
			Host.all.Add(this);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			Host.ActiveChanged(this, was);
		}

		T Attach<T>(T c) where T : Component
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
			var c = Attach((Component)Activator.CreateInstance(type, true));
			if (c is MonoBehaviour mb) Host.Added(mb);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> found)
		{
			if (!go.activeInHierarchy) return;
			found.AddRange(go.components.OfType<T>());
			foreach (var child in go.transform.children) Collect(child.gameObject, found);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (var c in components.ToArray())
				received |= Host.Call(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Host.Fail(new MissingMethodException("SendMessage " + methodName + " has no receiver! (" + name + ")"));
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }

		public Vector3 position
		{
			// The world position here is only the sum of local positions up the parent chain,
			// while Unity also applies each parent's rotation and scale.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		// Like Unity, setting it keeps the world position where it was.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (value == parentTransform) return;
				Vector3 world = position;
				bool was = gameObject.activeInHierarchy;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
				if (value != null && value.gameObject.isPrefab) Host.MakePrefab(gameObject);
				Host.ActiveChanged(gameObject, was);
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
	}
}

namespace UnityEngine
{
	// Instantiate: copies a hierarchy, its components field by field, and re-points references into the copy.
	static class Cloner
	{
		internal static Object Clone(Object original)
		{
			// Only a GameObject can be copied here, and any other Object throws an
			// InvalidCastException, while Unity's Instantiate also copies a component or an asset.
			var source = (GameObject)original;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			Host.Build(() =>
			{
				Copy(source, null, map).name = source.name + "(Clone)";
				foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)).ToArray()) Remap(c, map);
			});
			return map[original];
		}

		static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name);
			g.active = src.activeSelf;
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			if (parent != null) { g.transform.parentTransform = parent; parent.children.Add(g.transform); }
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				var k = (Component)c.ShallowCopy();
				k.gameObject = g;
				g.components.Add(k);
				map[c] = k;
				if (k is MonoBehaviour mb)
				{
					mb.awoken = mb.started = mb.onEnableCalled = mb.deferred = false;
					mb.coroutines = new List<Coroutine>();
					Host.Added(mb);
				}
			}
			foreach (var child in src.transform.children) Copy(child.gameObject, g.transform, map);
			return g;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					object v = f.GetValue(c);
					if (v is Object o) f.SetValue(c, Map(o, map));
					else if (v is Array a && a.Rank == 1)
					{
						var copy = (Array)a.Clone();
						for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(copy.GetValue(i), map), i);
						f.SetValue(c, copy);
					}
					else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
					{
						var copy = (IList)Activator.CreateInstance(v.GetType());
						foreach (var e in list) copy.Add(Map(e, map));
						f.SetValue(c, copy);
					}
				}
		}

		static object Map(object o, Dictionary<Object, Object> map)
		{
			// A button's callback bound to a component of the copied hierarchy calls the copy.
			if (o is EventDelegate d && d.callback.Target is Object t && map.TryGetValue(t, out var target))
				return new EventDelegate((EventDelegate.Callback)Delegate.CreateDelegate(typeof(EventDelegate.Callback), target, d.callback.Method));
			return o is Object key && map.TryGetValue(key, out var to) ? to : o;
		}
	}
}
