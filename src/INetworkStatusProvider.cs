/*
 * Interface that reports the current network reachability.
 */
using UnityEngine;

public interface INetworkStatusProvider
{
	NetworkReachability GetReachability();
}
