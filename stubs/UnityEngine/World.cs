// The host side of the stand-in engine: one static world of objects, the life-cycle messages,
// the frame loop with a fixed step, the build's scene list and scene loading. Not the real engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class World
	{
		static List<GameObject> objects = new List<GameObject>();
		static List<Object> toDestroy = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static int suspendWake;
		static List<string> sceneNames = new List<string>();
		static List<Action> sceneBuilders = new List<Action>();
		static int pendingLevel = -1;
		static List<Action> endOfFrame = new List<Action>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static void Add(GameObject go) { objects.Add(go); }
		internal static GameObject[] Objects() { return objects.ToArray(); }

		/// <summary>
		/// Declares the build's scene list: each scene's name and the builder that makes its objects.
		/// </summary>
		public static void AddScene(string name, Action builder)
		{
			sceneNames.Add(name);
			sceneBuilders.Add(builder);
		}

		internal static int SceneCount { get { return sceneNames.Count; } }
		internal static string SceneName(int i) { return i >= 0 && i < sceneNames.Count ? sceneNames[i] : string.Empty; }

		/// <summary>
		/// Starts again from an empty world: every object destroyed, no scenes, time at zero, no
		/// input, the PlayerPrefs file read again.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in Objects())
			{
				if (go.transform.parent == null && !go.destroyed) DestroyNow(go);
			}
			objects.Clear();
			toDestroy.Clear();
			coroutines.Clear();
			sceneNames.Clear();
			sceneBuilders.Clear();
			pendingLevel = -1;
			suspendWake = 0;
			Application.loadedLevel = 0;
			Application.lastURL = null;
			Application.quitting = false;
			Time.time = 0f;
			Time.frameCount = 0;
			Input.Clear();
			Debug.Messages.Clear();
			Physics.Clear();
			endOfFrame.Clear();
			AppLovin.Clear();
			AdmobAd.Clear();
			Unibiller.Clear();
			PlayerPrefs.Reload();
		}

		/// <summary>
		/// Makes objects while waking none, then wakes them all, as a loaded scene is: Awake and
		/// OnEnable run once every object and field is in place.
		/// </summary>
		public static void Build(Action builder)
		{
			int before = objects.Count;
			suspendWake++;
			try { builder(); }
			finally { suspendWake--; }
			foreach (GameObject go in objects.GetRange(before, objects.Count - before).ToArray())
			{
				if (go.transform.parent == null) Wake(go);
			}
		}

		/// <summary>
		/// Loads scene n now, as the end of a frame does after Application.LoadLevel.
		/// </summary>
		public static void LoadScene(int level)
		{
			foreach (GameObject go in Objects())
			{
				if (go.transform.parent == null && !go.keptOnLoad && !go.destroyed) DestroyNow(go);
			}
			Application.loadedLevel = level;
			if (level >= 0 && level < sceneBuilders.Count && sceneBuilders[level] != null) Build(sceneBuilders[level]);
			foreach (GameObject go in Objects())
			{
				if (go.activeInHierarchy) go.SendMessage("OnLevelWasLoaded", level);
			}
		}

		/// <summary>
		/// The last address given to Application.OpenURL.
		/// </summary>
		public static string LastURL { get { return Application.lastURL; } }

		public static bool QuitRequested { get { return Application.quitting; } }

		public static void SetScreenSize(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		internal static void AtEndOfFrame(Action action) { endOfFrame.Add(action); }

		internal static void RequestLoad(int level) { pendingLevel = level; }

		/// <summary>
		/// One frame: Start for new scripts, the fixed steps with physics, Update, coroutines, OnGUI,
		/// LateUpdate, then the frame's destroys and a requested scene load.
		/// </summary>
		public static void Frame()
		{
			Input.BeginFrame();
			Time.frameCount++;
			foreach (MonoBehaviour mb in Live()) StartIfNeeded(mb);
			Time.inFixedStep = true;
			Time.time += Time.fixedDeltaTime;
			foreach (MonoBehaviour mb in Live()) Call(mb, "FixedUpdate", null, false);
			Physics.Step();
			Time.inFixedStep = false;
			foreach (MonoBehaviour mb in Live()) { StartIfNeeded(mb); Call(mb, "Update", null, false); }
			foreach (Coroutine c in coroutines.ToArray()) c.Step();
			coroutines.RemoveAll(delegate(Coroutine c) { return c.done; });
			foreach (MonoBehaviour mb in Live()) Call(mb, "OnGUI", null, false);
			foreach (MonoBehaviour mb in Live()) Call(mb, "LateUpdate", null, false);
			Input.EndFrame();
			foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
			toDestroy.Clear();
			Action[] atEnd = endOfFrame.ToArray();
			endOfFrame.Clear();
			foreach (Action a in atEnd) a();
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				LoadScene(level);
			}
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count && !Application.quitting; i++) Frame();
		}

		/// <summary>
		/// Runs frames until the condition holds or the count runs out; tells whether it held.
		/// </summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames && !Application.quitting; i++)
			{
				if (condition()) return true;
				Frame();
			}
			return condition();
		}

		/// <summary>
		/// The editor's scene view repainting in edit mode: OnDrawGizmos on the enabled scripts of
		/// every active object. Objects made meanwhile are not woken, as in edit mode.
		/// </summary>
		public static void DrawGizmos()
		{
			suspendWake++;
			try
			{
				foreach (GameObject go in Objects())
				{
					if (!go.activeInHierarchy) continue;
					foreach (Component c in go.components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.enabled && !mb.destroyed) Call(mb, "OnDrawGizmos", null, false);
					}
				}
			}
			finally { suspendWake--; }
		}

		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in Objects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.awoken && mb.enabled && !mb.destroyed) list.Add(mb);
				}
			}
			return list;
		}

		static void StartIfNeeded(MonoBehaviour mb)
		{
			if (mb.started || mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) return;
			mb.started = true;
			Call(mb, "Start", null, false);
		}

		internal static void Wake(GameObject go)
		{
			if (suspendWake > 0 || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) WakeComponent(c);
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf) Wake(child.gameObject);
			}
		}

		internal static void WakeComponent(Component c)
		{
			if (c.destroyed || !c.gameObject.activeInHierarchy) return;
			if (!c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake", null, false);
			}
			Behaviour b = c as Behaviour;
			if (b != null && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Call(b, "OnEnable", null, false);
		}

		internal static void Disable(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null && b.awoken && b.enabled) Call(b, "OnDisable", null, false);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf) Disable(child.gameObject);
			}
		}

		internal static void DestroyLater(Object o)
		{
			if (!toDestroy.Contains(o)) toDestroy.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) Disable(go);
				MarkDestroyed(go);
				if (go.transform.parent != null) go.transform.SetParentRaw(null);
				return;
			}
			Component c = o as Component;
			if (c != null)
			{
				Behaviour b = c as Behaviour;
				if (b != null && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable", null, false);
				if (c.awoken) Call(c, "OnDestroy", null, false);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			o.destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject);
			foreach (Component c in go.components.ToArray())
			{
				if (c.awoken) Call(c, "OnDestroy", null, false);
				c.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		/// <summary>
		/// Calls a script's message by name, private ones too, with no argument or the one given.
		/// An exception is logged, as the engine does, and the caller goes on.
		/// </summary>
		internal static void Call(Component target, string methodName, object arg, bool withArg)
		{
			if (!(target is MonoBehaviour)) return;
			Type type = target.GetType();
			string key = type.FullName + ":" + methodName;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				method = null;
				for (Type t = type; t != null && method == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == methodName && m.GetParameters().Length <= 1 && !m.IsGenericMethod) { method = m; break; }
					}
				}
				methods[key] = method;
			}
			if (method == null) return;
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { arg };
			try
			{
				object result = method.Invoke(target, args);
				if (result is System.Collections.IEnumerator) ((MonoBehaviour)target).StartCoroutine((System.Collections.IEnumerator)result);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
		}
	}
}
