// Stand-ins for Unity's Component, Behaviour, MonoBehaviour and ScriptableObject. Not the real
// engine.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken;

		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public bool CompareTag(string tagName) { return owner.CompareTag(tagName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName) { owner.SendMessage(methodName); }

		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Camera camera { get { return owner.camera; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Collider collider { get { return owner.collider; } }
		public AudioSource audio { get { return owner.audio; } }
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				if (awoken && owner.activeInHierarchy) World.Call(this, value ? "OnEnable" : "OnDisable", null, false);
			}
		}

		public bool isActiveAndEnabled { get { return enabledValue && owner.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>
		/// Runs the routine across frames: a null yield waits a frame, WaitForSeconds waits that
		/// time, a WWW waits for its answer, a nested routine runs to its end.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			World.coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in World.coroutines)
			{
				if (c.owner == this) c.done = true;
			}
		}

		public void Invoke(string methodName, float time)
		{
			// Invoke runs as a coroutine here, so StopAllCoroutines also cancels a pending Invoke;
			// in Unity it does not, and only CancelInvoke does.
			StartCoroutine(InvokeLater(methodName, time));
		}

		IEnumerator InvokeLater(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			World.Call(this, methodName, null, false);
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			T o = (T)Activator.CreateInstance(typeof(T), true);
			o.name = string.Empty;
			return o;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal bool done;
		IEnumerator routine;
		float waitUntil = -1f;
		object waitingOn;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		/// <summary>
		/// Moves the routine on once its current wait is over.
		/// </summary>
		internal void Step()
		{
			if (done) return;
			if (owner == null || !owner.gameObject.activeInHierarchy) { done = true; return; }
			if (waitUntil >= 0f && Time.time < waitUntil) return;
			WWW www = waitingOn as WWW;
			if (www != null && !www.isDone) return;
			Coroutine inner = waitingOn as Coroutine;
			if (inner != null && !inner.done) return;
			waitUntil = -1f;
			waitingOn = null;
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { done = true; return; }
			object current = routine.Current;
			WaitForSeconds wait = current as WaitForSeconds;
			if (wait != null) waitUntil = Time.time + wait.seconds;
			else if (current is IEnumerator) waitingOn = owner.StartCoroutine((IEnumerator)current);
			else waitingOn = current;
		}
	}
}
