/*
 * Registers HandleLog as Unity's log callback on Start. It also offers a coroutine that shows
 * errorString in a popup and pauses the editor a quarter second later.
 */
using UnityEngine;
using System.Collections;

public class LogHandler : MonoBehaviour {
	string errorString;
	
	public LogHandler() {}
	
	void Start () {
		Application.RegisterLogCallback(HandleLog);
	}
	
	void HandleLog(string logString, string stackTrace, LogType type) {
	}
	
	IEnumerator ShowModalAndPause() {
		var popup = StandardPopupDataModel.One("Error", errorString, "OK", null, StandardPopupDataModel.StandarPopupType.Normal);
		PopupManager.Show(popup);
		
		yield return new WaitForSeconds(.25f);
		Debug.Break();
	}
}
