/*
 * Singleton that tracks network reachability. It polls from Start onward and raises
 * NetworkStatusChanged only when the value differs from the last one seen. A registered
 * INetworkStatusProvider replaces Application.internetReachability as the source. Only one
 * provider can be set at a time, and only that same provider can unset it. Both calls recheck at
 * once.
 */
using UnityEngine;
using System.Collections;

public class NetworkStatus : Singleton< NetworkStatus >
{
	private const float PollingPeriod = 10.0f;

	public delegate void NetworkStatusChangedCallback();

	private NetworkReachability _reachability;
	private INetworkStatusProvider _provider;

	public event NetworkStatusChangedCallback NetworkStatusChanged;

	public NetworkReachability Reachability { get { return _reachability; } }

	public NetworkStatus()
	{
		Log.Info( "Network status started " + Application.internetReachability );
		_reachability = Application.internetReachability;
	}

	public bool SetProvider( INetworkStatusProvider provider )
	{
		if ( _provider != null )
		{
			return false;
		}
		else
		{
			_provider = provider;
			DoCheck();
			return true;			
		}
	}

	public bool UnsetProvider( INetworkStatusProvider provider )
	{
		if ( _provider != provider )
		{
			return false;
		}
		else
		{
			_provider = null;
			DoCheck();
			return true;			
		}
	}

	private void Start()
	{
		StartCoroutine( this.CheckStatus() );
	}

	private void DoCheck()
	{
		var newReachability
			= _provider != null ? _provider.GetReachability() : Application.internetReachability;

		if ( newReachability != _reachability )
		{
			Log.Info( "Network status changed from:{0} to:{1}", _reachability, newReachability );
			_reachability = newReachability;
			if ( NetworkStatusChanged != null )
				NetworkStatusChanged();
		}
	}

	private IEnumerator CheckStatus()
	{
		while ( true )
		{
			DoCheck();
			// WaitForSeconds runs on scaled time, so polling slows down or stops when
			// Time.timeScale is lowered or set to 0.
			yield return new WaitForSeconds( PollingPeriod );
		}
	}
}
