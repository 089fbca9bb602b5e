/*
 * Keeps the server-minus-device offset in milliseconds since the Unix epoch. If the server is 1000
 * ms ahead, ServerTs equals DeviceTs + 1000 until SetServerTime is called again.
 */
using System;

public static class TimeUtility
{
	public static long DayInMilliseconds = 86400000;
	private static DateTime epochTime = new DateTime(1970, 1, 1, 0, 0, 0);
	
	private static long serverDelta = 0;
	
	public static long DeviceTs
	{
		get { return (long)(DateTime.UtcNow - epochTime).TotalMilliseconds; }
	}
	
	public static void SetServerTime( long serverTs )
	{
		serverDelta = serverTs - DeviceTs;
	}
	
	public static long ServerTs
	{
		get { return DeviceTs + serverDelta; }	
	}
	
	public static DateTime ServerDateTime
	{
		get { return epochTime + TimeSpan.FromMilliseconds(ServerTs); }
	}
}
