// Plain stand-in for the Unity 4 engine: Behaviour, MonoBehaviour, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		/// <summary>
		/// Setting enabled here only flips the flag; no OnEnable or OnDisable is sent, unlike
		/// Unity, which sends them.
		/// </summary>
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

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
