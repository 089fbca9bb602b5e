// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, its life cycle found by name, coroutines and Invoke.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool live;
		internal bool started;

		internal void Awaken()
		{
			if (awoken || destroyed)
			{
				return;
			}
			awoken = true;
			Engine.Call(this, "Awake");
		}

		internal void Enable()
		{
			if (live || destroyed || !awoken || !enabledValue)
			{
				return;
			}
			live = true;
			Engine.Call(this, "OnEnable");
		}

		internal void Disable()
		{
			if (!live)
			{
				return;
			}
			live = false;
			Engine.Call(this, "OnDisable");
		}

		internal void Begin()
		{
			started = true;
			IEnumerator routine = Engine.Call(this, "Start") as IEnumerator;
			if (routine != null)
			{
				StartCoroutine(routine);
			}
		}

		internal void CallDestroy()
		{
			StopAllCoroutines();
			CancelInvoke();
			if (awoken)
			{
				Engine.Call(this, "OnDestroy");
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutine(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = Engine.FindMethod(GetType(), methodName, value);
			return StartCoroutine((IEnumerator)Engine.Invoke(this, method, value), methodName);
		}

		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (!gameObjectValue.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine, methodName);
			Engine.coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public void StopCoroutine(string methodName)
		{
			Engine.coroutines.RemoveAll(c => c.owner == this && c.methodName == methodName && c.Stop());
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Engine.coroutines.RemoveAll(c => c.owner == this && c.routine == routine && c.Stop());
		}

		public void StopCoroutine(Coroutine routine)
		{
			Engine.coroutines.RemoveAll(c => c == routine && c.Stop());
		}

		public void StopAllCoroutines()
		{
			Engine.coroutines.RemoveAll(c => c.owner == this && c.Stop());
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Invocation { owner = this, methodName = methodName, time = Time.time + time, rate = -1f });
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invocation { owner = this, methodName = methodName, time = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke()
		{
			Engine.invokes.RemoveAll(i => i.owner == this);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.invokes.RemoveAll(i => i.owner == this && i.methodName == methodName);
		}

	}
}
