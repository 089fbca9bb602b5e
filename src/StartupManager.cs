/*
 * Runs app startup as a coroutine: it sets up plugins, logging, frame rate, storage paths and
 * service singletons, waits while a public lock flag is set, connects the session, then preloads
 * owned assets. Other code can queue actions to run after login or after the whole startup; an
 * action registered after that point runs at once.
 */
using UnityEngine;
using Ixdalor;
using System.Net.Sockets;
using System.Linq;
using System;
using System.Collections.Generic;

public class StartupManager : Singleton <StartupManager>
{
	public static string persistentDataPath;
	public static string streamingAssetsPath;
	public bool lockStartupConnection = false;
	
	private bool finished = false;
	private bool loginComplete = false;
	/// <summary>
	/// Holds queued actions until startup finishes. The list is set to null after they run, so
	/// later calls depend on finished already being true.
	/// </summary>
	private System.Collections.Generic.List<System.Action> callbacks = new System.Collections.Generic.List<System.Action>();
	private System.Collections.Generic.List<System.Action> loginCompleteCallbacks = new System.Collections.Generic.List<System.Action>();
	private int targetFrameRate = 60;
	
	/// <summary>
	/// Runs the action now if startup has finished; otherwise it is queued and runs in registration
	/// order.
	/// </summary>
	public void Callback( System.Action action )
	{
		if( finished )
			action();
		else
			callbacks.Add( action );
	}
	
	public void LoginCompleteCallback( System.Action action )
	{
		if( loginComplete )
			action();
		else
			loginCompleteCallbacks.Add( action );
	}
	
	System.Collections.IEnumerator Start()
	{
		IgaworksUnityPluginAOS.InitPlugin();
		IgaworksUnityPluginAOS.Common.startApplication();
		Log.Info("TF2 startup. Enjoy your stay!");
		
		// Print some client info to the log
		Log.Info ("Version: {0} Date: {1} Hash: {2} Spec: {3}", 
				  AppConfig.clientVersion, 
				  AppConfig.buildDate,
				  AppConfig.buildHash,
				  AppConfig.specName);
		
		Application.targetFrameRate = this.targetFrameRate;
		
		Singleton<QualitySettingsManager>.Instantiate();
		
		persistentDataPath = Application.persistentDataPath;
		streamingAssetsPath = Application.streamingAssetsPath;
		
		AppDomain.CurrentDomain.UnhandledException +=
			(sender, e) => Log.Error("Unhandled exception thrown from: {0}, Error: {1}", sender.GetType().Name,  e.ExceptionObject.ToString());
			
		Ixdalor.Ixdalor.initializeIxdalorWithStandardParameters(AppConfig.ixdalorEnvironment, AppConfig.appId, AppConfig.clientVersion, AppConfig.oauthKey, AppConfig.oauthKeySecret);
		
		Singleton<WorkQueue>.Instantiate();
		Singleton<NetworkQueue>.Instantiate();
		Singleton<SyncGameData>.Instantiate();
		Singleton<AssetBundleDownloadError>.Instantiate();
		Singleton<LocalNotifier>.Instantiate();
		// The lock flag is checked once per frame, so setting it before this point delays the
		// connection step.
		while (lockStartupConnection) // wait the connection to start
			yield return null;
		yield return StartCoroutine( SessionManager.Instance.Connect() );
		
		// login complete
		loginComplete = true;
		// loginComplete is set before the queued actions run, so an action that registers another
		// login callback runs it at once instead of adding to the list being iterated.
		loginCompleteCallbacks.ForEach( a => a() );
		loginCompleteCallbacks = null;
		
		// setup owned assets
		yield return StartCoroutine( TF2AssetBundlePreLoader.Instance.PreloadOwnedAssets() );
		
		// first start complete
		finished = true;
		callbacks.ForEach( a => a() );
		callbacks = null;
		
		//Set the fps count display.
		var profiler = Singleton<BasicProfiler>.Instance;
		profiler.SetAllParams(AppConfig.enableFPS);
	}
	
	System.Collections.IEnumerator ConnectToServer()
	{
		yield return StartCoroutine(SessionManager.Instance.Connect());
	}
	
	/// <summary>
	/// Reconnects only the session; the login callbacks and asset preloading do not run again.
	/// </summary>
	public void Restart()
	{
		StartCoroutine(ConnectToServer());
	}
	
}
