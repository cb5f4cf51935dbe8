// Stand-in for Unity's engine (not rebuilt): Object, Component, Behaviour and MonoBehaviour with messages, coroutines and Invoke.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// Unity's fake null: a destroyed object compares equal to null.
		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original) { return Cloner.Clone(original); }

		public static void Destroy(Object obj) { if (obj) Host.destroyQueue.Add(obj); }

		/// <summary>
		/// Only a GameObject is accepted here, and a component throws an InvalidCastException,
		/// while Unity's DontDestroyOnLoad also takes a component.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) { ((GameObject)obj).transform.root.gameObject.keepOnLoad = true; }

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Host.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			gameObject.SendMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set { if (isEnabled != value) { isEnabled = value; EnabledChanged(); } }
		}
		internal virtual void EnabledChanged() { }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitingOn;
		internal int steppedFrame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnableCalled, deferred;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		internal bool Live { get { return !destroyed && awoken && gameObject.activeInHierarchy && !gameObject.isPrefab; } }

		internal override void EnabledChanged()
		{
			if (!Live || deferred) return;
			if (enabled && !onEnableCalled) { onEnableCalled = true; Host.Call(this, "OnEnable"); }
			else if (!enabled && onEnableCalled) { onEnableCalled = false; Host.Call(this, "OnDisable"); }
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// The coroutine starts even when the object is inactive, while Unity refuses to start
			// it there and logs an error.
			var c = new Coroutine { owner = this, routine = routine };
			coroutines.Add(c);
			Host.Step(c);
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach (var c in coroutines) c.done = true;
			coroutines.Clear();
		}

		public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Timer { owner = this, method = methodName, due = Time.time + time }); }
	}
}
