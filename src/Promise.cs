/*
 * Holds a result that is set once. The producer keeps the Promise and calls Succeed or Fail, while
 * consumers use the Future side: they poll isDone, yield on WaitForCompletion in a coroutine, or
 * register one callback. That callback runs at once if the result is already in, and otherwise
 * from Done.
 */
using UnityEngine;
using System.Collections;
using System;

public class Future<T>
{
	public delegate void DoneProc( Future<T> promise );

	public bool				isDone	= false;
	public Exception 		error	= null;
	public T				value	= default(T);
	
	protected DoneProc		doneProc = null;
	
	protected Future() { }
	
	public bool isError
	{
		get { return error != null; }
	}
	
	public IEnumerator WaitForCompletion()
	{
		while (!isDone) yield return null;
	}
	
	/// <summary>
	/// Only one callback is kept, and a later call replaces the earlier one.
	/// </summary>
	public void SetDoneProc( DoneProc proc )
	{
		doneProc = proc;
		if (isDone) doneProc( this );
	}
}

public class Promise<T> : Future<T>
{
	public string logString;
	
	public Promise( ) : base() { }
	
	public Future<T> Succeed( T value )
	{
		if (logString != null) Log.Debug( "{0} Succeed({1})", logString, value );
		this.value = value;
		Done();
		return this;
	}
	
	public Future<T> Fail( Exception e )
	{
		if (logString != null) Log.Debug( "{0} Fail({1})", logString, e );
		this.error = e;
		Done();
		return this;
	}

	public Future<T> Fail( string errorFormat, params object[] args )
	{
		var formattedMessage = string.Format( errorFormat, args );
		if (logString != null) Log.Debug( "{0} Fail({1})", logString, formattedMessage );
		this.error = new ApplicationException( formattedMessage );
		Done();
		return this;
	}
	
	private void Done()
	{
		// isDone is set before the callback runs, so the callback sees a finished future.
		isDone = true;
		if (doneProc != null)
			doneProc( this );
	}
	
}
