// Plain stand-in for the Unity 4 engine: Behaviour, MonoBehaviour, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName, object value = null) {
			object result = Engine.Call(this, methodName, value == null ? new object[0] : new object[] { value });
			return result is IEnumerator ? StartCoroutine((IEnumerator)result) : null;
		}

		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }

		public void Invoke(string methodName, float time) { StartCoroutine(InvokeLater(methodName, time, -1f)); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { StartCoroutine(InvokeLater(methodName, time, repeatRate)); }

		IEnumerator InvokeLater(string methodName, float time, float repeatRate) {
			yield return new WaitForSeconds(time);
			do {
				Engine.Call(this, methodName, new object[0]);
				if (repeatRate >= 0f) yield return new WaitForSeconds(repeatRate);
			} while (repeatRate >= 0f);
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal bool atEndOfFrame;
		internal float resumeTime;
		internal int resumeFrame;
		internal Coroutine waitFor;
	}
}
