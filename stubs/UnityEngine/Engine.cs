// Plain stand-in for the Unity 4 engine: the player loop (Awake, Start, FixedUpdate, Update,
// coroutines, end of frame, Destroy) and Host, the handle the host program (example/) drives it by.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static bool loading;
		internal static event Action BeforeUpdate;

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static GameObject[] Objects() { objects.RemoveAll(o => o.destroyed); return objects.ToArray(); }

		internal static void Reset() {
			objects.Clear(); pendingStart.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear();
			BeforeUpdate = null;
		}

		internal static MethodInfo FindMethod(Type type, string name) {
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (candidate.Name == name) { m = candidate; break; }
				}
			}
			methods[key] = m;
			return m;
		}

		/// <summary>Calls a message by name, fitting the arguments to the method's parameters.</summary>
		internal static object Call(MonoBehaviour mb, string name, object[] args) {
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] actual = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++) actual[i] = i < args.Length ? args[i] : (ps[i].HasDefaultValue ? ps[i].DefaultValue : null);
			try {
				return m.Invoke(mb, actual);
			}
			catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static void Wake(Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.awoken || mb.destroyed || loading) return;
			mb.awoken = true;
			behaviours.Add(mb);
			pendingStart.Add(mb);
			Call(mb, "Awake", new object[0]);
		}

		internal static void ActivationChanged(GameObject go, bool wasActive) {
			bool now = go.activeInHierarchy;
			if (now) WakeTree(go);
			else if (wasActive) StopTree(go);
		}

		static void WakeTree(GameObject go) {
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) Wake(c);
			foreach (Transform child in go.transform.children.ToArray()) WakeTree(child.gameObject);
		}

		static void StopTree(GameObject go) {
			foreach (Component c in go.components) if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, null);
			foreach (Transform child in go.transform.children) StopTree(child.gameObject);
		}

		internal static void EndLoading() {
			loading = false;
			foreach (GameObject go in objects.ToArray()) {
				if (go.activeInHierarchy) foreach (Component c in go.components.ToArray()) Wake(c);
			}
		}

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.isEnabled && mb.gameObject.activeInHierarchy; }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine) {
			foreach (Coroutine co in coroutines) if (co.owner == (object)owner && (routine == null || co.routine == routine)) co.done = true;
		}

		static void Advance(Coroutine co) {
			while (!co.done) {
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; return; }
				if (co.done) return;
				if (!more) {
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.atEndOfFrame = y is WaitForEndOfFrame;
				co.waitFor = y as Coroutine;
				co.resumeTime = y is WaitForSeconds ? Time.time + ((WaitForSeconds)y).seconds : 0f;
				co.resumeFrame = Time.frameCount + 1;
				return;
			}
		}

		static void ResumeCoroutines(bool endOfFrame) {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done || co.owner.destroyed) { co.done = true; continue; }
				if (co.atEndOfFrame != endOfFrame) continue;
				if (!endOfFrame && (Time.frameCount < co.resumeFrame || Time.time < co.resumeTime)) continue;
				if (co.waitFor != null && !co.waitFor.done) continue;
				Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void ScheduleDestroy(Object obj) { destroyQueue.Add(obj); }

		internal static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null) {
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				go.destroyed = true;
				return;
			}
			Component comp = obj as Component;
			if (comp != null) {
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null) {
					StopCoroutines(mb, null);
					// No OnDisable is sent before OnDestroy here, unlike Unity, which disables an
					// active, enabled behaviour before destroying it.
					if (mb.awoken) Call(mb, "OnDestroy", new object[0]);
				}
				comp.gameObject.components.Remove(comp);
			}
			obj.destroyed = true;
		}

		static void ForEachRunning(string message) {
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (mb.started && Runs(mb)) Call(mb, message, new object[0]);
			}
		}

		internal static void Frame() {
			Time.Advance();
			Input.NextFrame();
			if (BeforeUpdate != null) BeforeUpdate();
			while (true) {
				MonoBehaviour next = pendingStart.Find(Runs);
				if (next == null) break;
				pendingStart.Remove(next);
				next.started = true;
				object result = Call(next, "Start", new object[0]);
				if (result is IEnumerator) StartCoroutine(next, (IEnumerator)result);
			}
			pendingStart.RemoveAll(mb => mb.destroyed);
			// FixedUpdate runs exactly once per frame here, unlike Unity, which runs it on a fixed
			// timestep, zero or more times a frame.
			ForEachRunning("FixedUpdate");
			ForEachRunning("Update");
			ResumeCoroutines(false);
			ForEachRunning("LateUpdate");
			ResumeCoroutines(true);
			Object[] destroyed = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (Object d in destroyed) DestroyNow(d);
			behaviours.RemoveAll(mb => mb.destroyed);
		}
	}

	/// <summary>
	/// Not part of Unity: what the host program (the example, standing in for the Unity player)
	/// uses to load the scene it builds, run frames and feed input.
	/// </summary>
	public static class Host
	{
		/// <summary>Lines the stand-in printed for Application.OpenURL, ExternalCall and Quit.</summary>
		public static readonly List<string> Output = new List<string>();
		/// <summary>Errors and exceptions logged through Debug.</summary>
		public static readonly List<string> Errors = new List<string>();
		public static bool QuitRequested { get; internal set; }

		/// <summary>Starts a scene: objects created until EndScene wake only when it is loaded.</summary>
		public static void BeginScene() {
			Engine.Reset();
			Time.Reset();
			Input.Reset();
			Output.Clear();
			Errors.Clear();
			QuitRequested = false;
			Engine.loading = true;
		}

		/// <summary>Loads the scene built since BeginScene: Awake on every active object, in creation order.</summary>
		public static void EndScene() { Engine.EndLoading(); }

		public static void Frame() { Engine.Frame(); }

		public static void Frames(int count) { for (int i = 0; i < count && !QuitRequested; i++) Engine.Frame(); }

		public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }
		public static void SetButton(string button, bool down) { if (down) Input.buttons.Add(button); else Input.buttons.Remove(button); }
		public static void TypeText(string text) { Input.typed += text; }

		/// <summary>Sends a message by name to every active MonoBehaviour (as the player does for Unity's own events).</summary>
		public static void Broadcast(string message, params object[] args) {
			foreach (GameObject go in Engine.Objects()) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour) Engine.Call((MonoBehaviour)c, message, args);
			}
		}
	}
}
