// Part of the Unity engine stand-in: coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal bool done;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		float until = -1;
		int afterFrame = -1;
		Coroutine waiting;
		int grace = Engine.frameCount + 3;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

		internal bool Busy => !done && (until >= 0 || Engine.frameCount < grace || stack.Peek() is CustomYieldInstruction || waiting != null && (waiting.done || waiting.Busy));

		internal void Step()
		{
			if (done || Engine.time < until - 1e-4f || Engine.frameCount <= afterFrame || waiting != null && !waiting.done) return;
			if (until >= 0 || waiting != null || stack.Peek() is CustomYieldInstruction) grace = Engine.frameCount + 3;
			until = -1; waiting = null;
			while (!done)
			{
				var top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); done = true; return; }
				if (done) return;
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0) { done = true; return; }
					continue;
				}
				switch (top.Current)
				{
					case WaitForSeconds w: until = Engine.time + w.seconds; return;
					case Coroutine c: if (c.done) continue; waiting = c; return;
					case IEnumerator e: stack.Push(e); continue;
					default: afterFrame = Engine.frameCount; return;
				}
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting => predicate();
	}
}
