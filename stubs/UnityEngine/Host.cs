// Stand-in for Unity's engine (not rebuilt): the player loop and the host's handle on it (scenes, frames, time, output).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Host
	{
		public static Action<string> SceneBuilder;
		public static string PrefsFolder;
		public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string[] LevelNames = new string[0];
		public static bool QuitRequested;
		public static List<string> Output = new List<string>();
		public static List<Exception> Errors = new List<Exception>();

		internal class Timer { public MonoBehaviour owner; public string method; public float due; }

		internal static List<GameObject> all = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Timer> invokes = new List<Timer>();
		internal static int frameCount;
		internal static string pendingLevel;
		static int building;
		static List<MonoBehaviour> pending = new List<MonoBehaviour>();
		static bool busy;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static List<GameObject> Objects { get { return all.Where(g => !g.isPrefab).ToList(); } }

		public static GameObject Find(string name) { return all.FirstOrDefault(g => !g.isPrefab && g.activeInHierarchy && g.name == name); }

		public static void Print(string line)
		{
			Output.Add(line);
			Console.WriteLine(line);
		}

		public static void SetGenuineForTests(bool genuine) { Application.isGenuine = genuine; }

		// Objects made inside get Awake (all, creation order) then OnEnable only when build returns, as a loaded scene does.
		public static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { if (--building == 0) Flush(); }
		}

		// Marks an object and its children as an asset: no calls, not in the scene, Instantiate gives a live copy.
		public static void MakePrefab(GameObject go)
		{
			go.isPrefab = true;
			foreach (var child in go.transform.children) MakePrefab(child.gameObject);
		}

		public static void LoadScene(string name)
		{
			foreach (var g in all.Where(g => !g.isPrefab && !g.keepOnLoad && g.transform.parent == null).ToList()) DestroyNow(g);
			all.RemoveAll(g => g.isPrefab); // the old scene's prefabs are no longer referenced
			Application.loadedLevelName = name;
			Build(() => SceneBuilder?.Invoke(name));
		}

		public static void Frame()
		{
			frameCount++;
			Time.time += Time.deltaTime;
			busy = false;
			var list = behaviours.ToArray();
			foreach (var b in list)
				if (b.Live && b.enabled && !b.started) { b.started = true; Call(b, "Start"); }
			foreach (var b in list)
				if (b.Live && b.enabled && b.started) Call(b, "Update");
			foreach (var b in list)
				foreach (var c in b.coroutines.ToArray())
					if (b.Live && !c.done && c.steppedFrame != frameCount && Ready(c)) { busy |= c.waitingOn is WWW; Step(c); }
			foreach (var b in list)
				if (b.Live && b.enabled && b.started) Call(b, "LateUpdate");
			FireInvokes(Time.time, false);
			EndOfFrame();
		}

		public static void RunUntilIdle()
		{
			int frames = 0, quiet = 0, waits = 0;
			while (frames < 600 && waits < 20000)
			{
				bool waiting = WWW.inFlight > 0;
				if (waiting) { Thread.Sleep(5); waits++; }
				Frame();
				if (waiting) { quiet = 0; continue; }
				frames++;
				bool idle = !busy && WWW.inFlight == 0 && pendingLevel == null && !NotificationServices.Pending
					&& !invokes.Any(t => t.due <= Time.time + 3);
				quiet = idle ? quiet + 1 : 0;
				if (quiet >= 3) break;
			}
		}

		public static void Wait(float seconds)
		{
			float target = Time.time + seconds;
			FireInvokes(target, true);
			Time.time = target;
			EndOfFrame();
			RunUntilIdle();
		}

		public static void Reset()
		{
			foreach (var g in all) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			foreach (var b in behaviours) b.StopAllCoroutines();
			all.Clear(); behaviours.Clear(); destroyQueue.Clear(); invokes.Clear(); pending.Clear();
			building = frameCount = 0;
			pendingLevel = null;
			Time.time = 0;
			QuitRequested = false;
			Output.Clear();
			Errors.Clear();
			Application.isGenuine = false;
			Application.loadedLevelName = null;
			NotificationServices.Reset();
			Resources.loaded.Clear();
			PlayerPrefs.Forget();
		}

		internal static void Fail(Exception e)
		{
			Errors.Add(e);
			Console.Error.WriteLine("Exception: " + e);
		}

		static void Flush()
		{
			var list = pending;
			pending = new List<MonoBehaviour>();
			foreach (var b in list) b.deferred = false;
			foreach (var b in list)
				if (!b.destroyed && !b.awoken && !b.gameObject.isPrefab && b.gameObject.activeInHierarchy) { b.awoken = true; Call(b, "Awake"); }
			foreach (var b in list)
				if (b.Live && b.enabled && !b.onEnableCalled) { b.onEnableCalled = true; Call(b, "OnEnable"); }
		}

		internal static void Added(MonoBehaviour b)
		{
			behaviours.Add(b);
			if (building > 0) { b.deferred = true; pending.Add(b); }
			else if (!b.gameObject.isPrefab && b.gameObject.activeInHierarchy) Wake(b);
		}

		static void Wake(MonoBehaviour b)
		{
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.Live && b.enabled && !b.onEnableCalled) { b.onEnableCalled = true; Call(b, "OnEnable"); }
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			if (go.isPrefab || go.activeInHierarchy == was) return;
			Propagate(go, !was);
		}

		static void Propagate(GameObject g, bool on)
		{
			foreach (var c in g.components.ToArray())
			{
				if (!(c is MonoBehaviour b) || b.deferred || b.destroyed) continue;
				if (on) { if (g.activeInHierarchy) Wake(b); }
				else
				{
					b.StopAllCoroutines();
					if (b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable"); }
				}
			}
			foreach (var t in g.transform.children.ToArray())
				if (t.gameObject.activeSelf) Propagate(t.gameObject, on);
		}

		// Calls a message method by name (private too); a method with no parameter gets no argument.
		internal static bool Call(Component target, string name, object arg = null)
		{
			var m = Method(target.GetType(), name);
			if (m == null) return false;
			var ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
				args = new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { Fail(e.InnerException); }
			catch (ArgumentException e) { Fail(e); }
			return true;
		}

		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = m;
		}

		internal static void Step(Coroutine c)
		{
			c.steppedFrame = frameCount;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Fail(e); more = false; }
			if (c.done) return;
			if (more) c.waitingOn = c.routine.Current;
			else { c.done = true; c.owner.coroutines.Remove(c); }
		}

		/// <summary>
		/// Only a yielded WWW holds a coroutine back here, so any other yielded value resumes it on
		/// the next frame, while Unity honours waits such as WaitForSeconds.
		/// </summary>
		static bool Ready(Coroutine c) { return !(c.waitingOn is WWW w) || w.isDone; }

		static void FireInvokes(float upTo, bool moveTime)
		{
			while (true)
			{
				var t = invokes.Where(x => x.due <= upTo).OrderBy(x => x.due).FirstOrDefault();
				if (t == null) return;
				invokes.Remove(t);
				if (moveTime && t.due > Time.time) Time.time = t.due;
				// A timer whose method does not exist is dropped silently here, since Call just
				// returns false, while Unity logs an error for an Invoke it cannot call.
				if (t.owner.Live) Call(t.owner, t.method);
			}
		}

		static void EndOfFrame()
		{
			while (destroyQueue.Count > 0)
			{
				var o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
			if (pendingLevel == null) return;
			string level = pendingLevel;
			pendingLevel = null;
			busy = true;
			try { LoadScene(level); }
			catch (Exception e) { Fail(e); }
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject g)
			{
				foreach (var t in g.transform.children.ToArray()) DestroyNow(t.gameObject);
				foreach (var c in g.components.ToArray()) DestroyNow(c);
				g.transform.parent?.children.Remove(g.transform);
				g.transform.destroyed = g.destroyed = true;
				all.Remove(g);
			}
			else if (o is Transform) return;
			else if (o is Component c)
			{
				if (c is MonoBehaviour b)
				{
					b.StopAllCoroutines();
					invokes.RemoveAll(t => t.owner == (object)b);
					if (b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable"); }
					if (b.awoken) Call(b, "OnDestroy");
					behaviours.Remove(b);
				}
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
		}
	}
}
