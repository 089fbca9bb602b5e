/*
 * Sends error notices to subscribed handlers on the main thread and keeps track of the one on
 * show. A shown Fatal is never replaced, a shown Retry gives way only to a new Fatal or Nothing,
 * and a shown Verbose is not replaced by another Verbose. Handlers get a done callback, which
 * clears the shown state and then runs any retry action.
 */
using UnityEngine;
using System;

public static class MajorErrorManager
{
	public enum Situation
	{
		Nothing,
		Verbose,
		Retry,
		Fatal
	}
	public enum CoreCode
	{
		LogError
	}
	
	public delegate void HandlerDelegate( Situation situation, System.Action doneAction, string code, string message );
	public static event HandlerDelegate Handlers;

	/// <summary>
	/// Situation now on show; it goes back to Nothing only when a handler calls its done callback.
	/// </summary>
	private static Situation isShowing = Situation.Nothing;

	public static void Show( Situation situation, string code, string message, params object[] args )
	{
		Show( situation, null, code, message, args );
	}

	public static void Show( Situation situation, System.Action retryAction, string code, string message, params object[] args )
	{
		if ( args != null && args.Length > 0 ) message = string.Format( message, args );
		
		// need to do on main thread, hence WorkQueue
		WorkQueue.Do( delegate() { return null; }, delegate( WorkQueue.Response resp )
		{
			// With no subscribers the notice is dropped and isShowing is left as it was.
			if (Handlers == null) return;
			
			// don't over-write Fatal
			if (isShowing == Situation.Fatal) return;
			
			// don't over-write Retry, except Fatal
			if (isShowing == Situation.Retry && (situation == Situation.Verbose || situation == Situation.Retry)) return;
			
			// don't over-write Verbose, except Fatal and Retry
			if (isShowing == Situation.Verbose && situation == Situation.Verbose) return;

			isShowing = situation;
			Handlers( situation, () => {
				isShowing = Situation.Nothing;
				if (retryAction != null) retryAction();
			}, code, message );
		});
	}
}
