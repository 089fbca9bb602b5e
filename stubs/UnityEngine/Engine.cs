// Stand-in for the Unity engine (UnityEngine): the frame loop that the Unity player runs; the start program and the tests call it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour owner;
			public string methodName;
			public float time;
			public float rate;
		}

		class Marked
		{
			public Object target;
			public float time;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		static List<Marked> marked = new List<Marked>();
		static Dictionary<(Type, string), MethodInfo> lifeCycle = new Dictionary<(Type, string), MethodInfo>();
		static float lastFrame = Time.realtimeSinceStartup;

		// The folder of the run's files: persistentDataPath and streamingAssetsPath are folders in it.
		public static string DataFolder = Path.Combine(Directory.GetCurrentDirectory(), "data");

		// One frame: Start of new behaviours, FixedUpdate, Update, Invoke, coroutines, LateUpdate, end of frame, then what Destroy marked.
		public static void Frame()
		{
			float now = Time.realtimeSinceStartup;
			Time.unscaledDeltaTime = Math.Min(now - lastFrame, 1f / 3f);
			lastFrame = now;
			Time.frameDeltaTime = Time.unscaledDeltaTime * Time.timeScale;
			Time.time += Time.frameDeltaTime;
			Time.timeSinceLevelLoad += Time.frameDeltaTime;
			Time.frameCount++;
			List<MonoBehaviour> behaviours = Behaviours();
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.live && !b.started)
				{
					b.Begin();
				}
			}
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Time.inFixedUpdate = true;
				CallAll(behaviours, "FixedUpdate");
				Time.inFixedUpdate = false;
			}
			CallAll(behaviours, "Update");
			RunInvokes();
			Resume(null);
			CallAll(behaviours, "LateUpdate");
			Resume(typeof(WaitForEndOfFrame));
			DestroyMarked();
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				Frame();
			}
		}

		// Runs frames until the condition holds or the real timeout passes.
		public static bool RunUntil(Func<bool> condition, float timeoutSeconds = 30f)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!condition() && watch.Elapsed.TotalSeconds < timeoutSeconds)
			{
				Frame();
				Thread.Sleep(1);
			}
			return condition();
		}

		// Sends OnApplicationPause to every live behaviour.
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.live)
				{
					Call(b, "OnApplicationPause", paused);
				}
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component c in go.components)
				{
					if (c is MonoBehaviour)
					{
						behaviours.Add((MonoBehaviour)c);
					}
				}
			}
			return behaviours;
		}

		static void CallAll(List<MonoBehaviour> behaviours, string methodName)
		{
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.live && b.started)
				{
					Call(b, methodName);
				}
			}
		}

		static void RunInvokes()
		{
			foreach (Invocation invocation in invokes.ToArray())
			{
				if (!invokes.Contains(invocation) || invocation.time > Time.time)
				{
					continue;
				}
				if (invocation.owner == null)
				{
					invokes.Remove(invocation);
					continue;
				}
				if (invocation.rate < 0f)
				{
					invokes.Remove(invocation);
				}
				else
				{
					invocation.time += Math.Max(invocation.rate, 0.001f);
				}
				MethodInfo method = FindMethod(invocation.owner.GetType(), invocation.methodName, null);
				if (method == null)
				{
					Debug.LogError("Trying to Invoke method: " + invocation.owner.GetType().Name + "." + invocation.methodName + " couldn't be called.");
					continue;
				}
				Invoke(invocation.owner, method, null);
			}
		}

		static void Resume(Type phase)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && (c.owner == null || !c.owner.gameObjectValue.activeInHierarchy))
				{
					c.done = true;
				}
				if (c.Ready(phase))
				{
					c.Step();
				}
				if (c.done)
				{
					coroutines.Remove(c);
				}
			}
		}

		internal static void MarkDestroy(Object target, float t)
		{
			marked.Add(new Marked { target = target, time = Time.time + t });
		}

		static void DestroyMarked()
		{
			for (List<Marked> due = marked.FindAll(m => m.time <= Time.time); due.Count > 0; due = marked.FindAll(m => m.time <= Time.time))
			{
				foreach (Marked m in due)
				{
					marked.Remove(m);
					if (m.target)
					{
						m.target.DestroyNow();
					}
				}
			}
		}

		// Calls a life cycle message of a behaviour, if it has one; an exception is logged, as the engine does.
		internal static object Call(MonoBehaviour b, string methodName, params object[] args)
		{
			(Type, string) key = (b.GetType(), methodName);
			MethodInfo method;
			if (!lifeCycle.TryGetValue(key, out method))
			{
				method = null;
				for (Type t = b.GetType(); t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == methodName && m.GetParameters().Length == args.Length)
						{
							method = m;
							break;
						}
					}
				}
				lifeCycle[key] = method;
			}
			return method == null ? null : Invoke(b, method, args.Length == 0 ? null : args[0]);
		}

		// The method of that name taking no argument or one that fits the value (SendMessage, Invoke, StartCoroutine by name).
		internal static MethodInfo FindMethod(Type type, string methodName, object value)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != methodName)
					{
						continue;
					}
					ParameterInfo[] parameters = m.GetParameters();
					if (parameters.Length == 0 || parameters.Length == 1 && (value == null || parameters[0].ParameterType.IsInstanceOfType(value)))
					{
						return m;
					}
				}
			}
			return null;
		}

		internal static object Invoke(Object target, MethodInfo method, object value)
		{
			try
			{
				return method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

	}
}
