/*
 * Each time it is enabled, it activates objectToEnable when the current quality level is at least
 * minimumQualitySetting and deactivates it otherwise; if no object is set, it only logs.
 */
using UnityEngine;

public class QualityLevelSetting : MonoBehaviour {
	
	[QualitySettingAttribute]
	public int minimumQualitySetting;
	public Transform objectToEnable;
	
	void OnEnable(){
		Log.Debug("QualityLevelSetting - OnEnable() object:" + objectToEnable + " minimum setting:" + minimumQualitySetting + " current level:" + Singleton<QualitySettingsManager>.Instance.GetCurrentLevel());
		if (objectToEnable) {
			if (Singleton<QualitySettingsManager>.Instance.GetCurrentLevel() < minimumQualitySetting) {
				objectToEnable.gameObject.SetActive(false);
			} else {
				objectToEnable.gameObject.SetActive(true);
			}
		}
	}
}
