// Stand-in for the Unity engine (UnityEngine): coroutines and the instructions they yield.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone = true;
	}

	// A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what the top one waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal object wait;
		internal float waitUntil;
		internal int steppedFrame = -1;
		Stack<IEnumerator> stack = new Stack<IEnumerator>();

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
			stack.Push(routine);
		}

		internal bool Stop()
		{
			done = true;
			return true;
		}

		// Whether the wait is over in the given phase of the frame.
		internal bool Ready(Type phase)
		{
			if (done)
			{
				return false;
			}
			if (wait is WaitForEndOfFrame)
			{
				return phase == typeof(WaitForEndOfFrame);
			}
			if (phase != null || steppedFrame == Time.frameCount)
			{
				return false;
			}
			if (wait is WaitForSeconds)
			{
				return Time.time >= waitUntil;
			}
			if (wait is Coroutine)
			{
				return ((Coroutine)wait).done;
			}
			if (wait is WWW)
			{
				return ((WWW)wait).isDone;
			}
			if (wait is AsyncOperation)
			{
				return ((AsyncOperation)wait).isDone;
			}
			return true;
		}

		// Runs the coroutine to its next yield.
		internal void Step()
		{
			steppedFrame = Time.frameCount;
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					done = true;
					return;
				}
				if (done)
				{
					return;
				}
				if (!moved)
				{
					stack.Pop();
					continue;
				}
				wait = top.Current;
				if (wait is IEnumerator)
				{
					stack.Push((IEnumerator)wait);
					continue;
				}
				if (wait is Coroutine && ((Coroutine)wait).done)
				{
					continue;
				}
				if (wait is WaitForSeconds)
				{
					waitUntil = Time.time + ((WaitForSeconds)wait).seconds;
				}
				return;
			}
			done = true;
			// What waits for this coroutine goes on at once.
			foreach (Coroutine waiting in Engine.coroutines.ToArray())
			{
				if (waiting.wait == this && !waiting.done)
				{
					waiting.Step();
				}
			}
		}
	}
}
