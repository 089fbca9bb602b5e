/*
 * Puts evcl, evid and payload into one JSON object under the keys evcl, evid and evpl, and passes
 * its text to Analytics.reportEvent.
 */
using UnityEngine;
using Ixdalor;

public class Reporting: MonoBehaviour
{
	public static void Report(string evcl, string evid, LitJson.JsonData payload, bool addPlayerState = true)
	{
		LitJson.JsonData ed = LitJson.JsonData.JsonDataAsDictionary();
		ed["evcl"] = evcl;
		ed["evid"] = evid;
		ed["evpl"] = payload;
		
		Analytics.reportEvent(ed.ToJson());
	}
}
