using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Runs work on a pool thread and hands its result to a delegate on the main thread, from Update.
/// Do may be called from any thread: the finished work waits in a locked static list, so no
/// worker ever touches the component itself. Instantiate it on the main thread before use.
/// </summary>
public class WorkQueue : Singleton<WorkQueue>
{
	public class Response
	{
		public object retVal;
	}

	private static readonly List<Action> done = new List<Action>();

	public static void Do(Action work)
	{
		ThreadPool.QueueUserWorkItem(delegate
		{
			try
			{
				work();
			}
			catch (Exception e)
			{
				Log.Error("WorkQueue work failed: {0}", e);
			}
		});
	}

	/// <summary>
	/// onMainThread gets the work's return value in Response.retVal; it is not called if the work
	/// throws.
	/// </summary>
	public static void Do(Func<object> work, Action<Response> onMainThread)
	{
		Do(delegate
		{
			Response response = new Response { retVal = work() };
			lock (done)
			{
				done.Add(delegate { onMainThread(response); });
			}
		});
	}

	void Update()
	{
		List<Action> ready;
		lock (done)
		{
			if (done.Count == 0)
			{
				return;
			}
			ready = new List<Action>(done);
			done.Clear();
		}
		foreach (Action action in ready)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Log.Error("WorkQueue callback failed: {0}", e);
			}
		}
	}
}
