/*
 * Sends named analytics events with an optional payload and player-state object. Every overload
 * funnels into the three-argument JsonData version, which serializes both parts and hands them to
 * Analytics.reportGameEvent. String dictionaries are copied key by key into JSON objects. The
 * JsonData overload without player state builds it through the single registered callback.
 */
using System.Collections.Generic;

using LitJson;

using UnityEngine;

using Ixdalor;

public class AnalyticsReporter : Singleton<AnalyticsReporter>
{
	public delegate JsonData AddPlayerStateDelegate(JsonData playerState);
	
	/// <summary>
	/// Holds one callback only, so registering replaces any earlier one instead of chaining it.
	/// </summary>
	AddPlayerStateDelegate addPlayerStateCallback;
	
	public void RegisterAddPlayerStateCallback(AddPlayerStateDelegate addPlayerStateCB)
	{
		addPlayerStateCallback = addPlayerStateCB;
	}
	
	public void UnregisterAddPlayerStateCallback(AddPlayerStateDelegate addPlayerStateCB)
	{
		// The slot is cleared only if the given delegate is still the registered one, so an
		// outdated unregister cannot remove a newer callback.
		if (addPlayerStateCallback == addPlayerStateCB)
		{
			addPlayerStateCallback = null;
		}
	}

	// ALWAYS start your eventName with App:
	public void ReportGameEvent(string eventName)
	{
		// The cast selects the JsonData overload, so a call without a payload still collects
		// player state from the callback.
		ReportGameEvent(eventName, (JsonData)null);
	}

	// ALWAYS start your eventName with App:
	public void ReportGameEvent(string eventName, Dictionary<string, string> payloadData)
	{
		JsonData jdPayload = JsonData.JsonDataAsDictionary(); 
		foreach (KeyValuePair<string, string> entry in payloadData)
		{
			jdPayload[entry.Key] = entry.Value;
		}

		ReportGameEvent(eventName, jdPayload);
	}
	
	// ALWAYS start your eventName with App:
	public void ReportGameEvent(string eventName, Dictionary<string, string> payloadData, Dictionary<string, string> playerState)
	{
		JsonData jdPayload = JsonData.JsonDataAsDictionary(); 
		foreach (KeyValuePair<string, string> entry in payloadData)
		{
			jdPayload[entry.Key] = entry.Value;
		}

		JsonData jdPlayerState = JsonData.JsonDataAsDictionary(); 
		foreach (KeyValuePair<string, string> entry in playerState)
		{
			jdPlayerState[entry.Key] = entry.Value;
		}
		
		ReportGameEvent(eventName, jdPayload, jdPlayerState);
	}
		
	// ALWAYS start your eventName with App:
	public void ReportGameEvent(string eventName, JsonData payloadData)
	{
		JsonData jdPlayerState = JsonData.JsonDataAsDictionary(); 
		
		if (addPlayerStateCallback != null)
		{
			Log.Debug("Analytics - adding player state");
			// The callback receives an empty object, and its return value replaces it, so it can
			// add keys or return a different object.
			jdPlayerState = addPlayerStateCallback(jdPlayerState);
		}
		
		ReportGameEvent(eventName, payloadData, jdPlayerState);
	}

	// ALWAYS start your eventName with App:
	public void ReportGameEvent(string eventName, JsonData payloadData, JsonData playerState)
	{
		// A null payload or player state is passed on as null, not as serialized JSON text.
		string payloadDataJson = payloadData == null ? null : JsonMapper.ToJson(payloadData);
		string playerStateJson = playerState == null ? null : JsonMapper.ToJson(playerState);
		
		Debug.Log("Analytics - ReportGameEvent(" + eventName + 
			", " + (payloadData == null ? "null" : payloadDataJson) +
			", " + (playerState == null ? "null" : playerStateJson) + ")");
		
		Analytics.reportGameEvent(eventName, payloadDataJson, playerStateJson);
	}
}
