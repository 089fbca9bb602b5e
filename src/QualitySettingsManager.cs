/**
 * This object tracks FPS and automatically adjusts unity's QualitySettings
 * That will result in different textures, shadows, particles, etc to be used.
 * it's also possible to look at:
 * Very Fast, Fast, Simple, Good, Beautiful and Fantastic
 */
using System;
using System.Linq;
using UnityEngine;

public class QualitySettingsManager : Singleton<QualitySettingsManager> {
	
	private const string userPrefsKey = "QualitySetting";
	
	// normalizedFPS goes below this, we consider it low and reduce the quality settings
	private const float lowFPSThreshold = 20.0f;
	// minimum time that must elapse before we change the quality setting
	private const float minTimeBeforeDecrease = 1.0f;
	
	// normalizedFPS goes above this, we consider it high and bump up the quality settings
	private const float highFPSThreshold = 45.0f;
	// minimum time that must elapse before we change the quality setting
	private const float minTimeBeforeIncrease = 10.0f;
	
	private float normalizedFPS = 0;
	
	private float timeAtCurrentSetting = 0;
	private int framesAtCurrentSetting = 0;
	
	private bool autoAdjustOn = false;
	
	/// <summary>
	/// Levels 0 to names.Length - 1 pin that level. names.Length means off, and names.Length + 1
	/// means ping-pong. With 6 names: 0-5 pin, 6 off, 7 ping-pong.
	/// </summary>
	private int _forceSetting;
	private bool forceGoingUp = true;
	public int forceSetting 
	{
		get { return _forceSetting; }
		set {
			_forceSetting = value;
		}
	}
	
	private bool IsForceOn()
	{
		return _forceSetting < GetCurrentSettingNames().Length;
	}
	
	private bool IsForceOff()
	{
		return _forceSetting == GetCurrentSettingNames().Length;
	}
	
	private bool IsForcePingPong()
	{
		return _forceSetting == GetCurrentSettingNames().Length + 1;
	}
	
	public int GetCurrentLevel()
	{
		return QualitySettings.GetQualityLevel();
	}
	
	public string[] GetCurrentSettingNames()
	{
		return QualitySettings.names;
	}
	
	void Start()
	{
		// Any forceSetting assigned before Start is overwritten here with the off value.
		_forceSetting = GetCurrentSettingNames().Length; // it's ok to init with this value, because it's essentially OFF
		string value = GetValueFromPlayerPrefs(userPrefsKey);
		// A saved name that matches none of the current names leaves the level unchanged. With
		// nothing saved, the middle level is used, e.g. 6 names gives level 3.
		if (value != null) {
			foreach (string qualityValue in QualitySettings.names){
				if(string.Equals(qualityValue, value)){
					Log.Debug("QualitySettingsManager: loading saved quality setting:" + qualityValue);
					QualitySettings.SetQualityLevel(System.Array.IndexOf(QualitySettings.names, qualityValue), true);
					break;
				}	
			}
		} else {
			// set them from Middle to high, which is what most of these settings do;
			QualitySettings.SetQualityLevel(QualitySettings.names.Length / 2);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!autoAdjustOn) {
			return;
		}
		
		// A pinned level is reapplied every frame and bypasses FPS tracking entirely.
		if (IsForceOn()) {
			QualitySettings.SetQualityLevel(_forceSetting, false);
			return;
		}

		// Frames with time stopped are skipped so they do not count toward the average or the
		// elapsed time.
		if(Time.timeScale <= 0.0f) {
			return;
		}
		
		float deltaT = Singleton<TimeScaler>.Instance.UnscaledDeltaTime();
		
		// Get current FPS
		float pastDataWeight = framesAtCurrentSetting/(framesAtCurrentSetting + 1.0f);
		// This is a running mean over frames at the current setting, with the past weighted
		// n/(n+1). Example: a mean of 30 over 3 frames plus one 60 FPS frame gives 30*0.75 +
		// 60*0.25 = 37.5. After a reset n is 0, so the next frame replaces the mean outright.
		float currentDataWeight = 1.0f - pastDataWeight;
		float newFPS = 1.0f/deltaT;

		// Update normalized FPS
		normalizedFPS = (normalizedFPS * pastDataWeight) + (newFPS * currentDataWeight);

		bool bumpedSetting = false;
		
		// record time and frame count
		framesAtCurrentSetting++;
		timeAtCurrentSetting += deltaT;

		if (IsForcePingPong()) {
			// Ping-pong steps one level every 5 seconds. It reverses at the top level and at level
			// 0, so it sweeps the whole range back and forth.
			if (timeAtCurrentSetting > 5) {
				bumpedSetting = true;
				if (forceGoingUp) {
					Log.Debug("QualitySettingsManager: Forcing Up - FPS:" + normalizedFPS + 
						" current Quality Setting:" + QualitySettings.names[QualitySettings.GetQualityLevel()]);
					QualitySettings.IncreaseLevel();
				} else {
					Log.Debug("QualitySettingsManager: Forcing Down - FPS:" + normalizedFPS + 
						" current Quality Setting:" + QualitySettings.names[QualitySettings.GetQualityLevel()]);
					
					QualitySettings.DecreaseLevel();
				}
				
				// did we reach one of the extremes and need to turn around?
				if (QualitySettings.GetQualityLevel() == GetCurrentSettingNames().Length - 1) {
					forceGoingUp = false;
				} else if (QualitySettings.GetQualityLevel() == 0) {
					forceGoingUp = true;
				}
			}
		} else {
			// Determine whether to adjust quality setting
			if(timeAtCurrentSetting > minTimeBeforeDecrease && 
				normalizedFPS < lowFPSThreshold) { // if we're below 20 FPS reduce the quality level
				Log.Debug("QualitySettingsManager: frame rate low - FPS:" + normalizedFPS + 
					" current Quality Setting:" + QualitySettings.names[QualitySettings.GetQualityLevel()]);
				
				QualitySettings.DecreaseLevel();
				bumpedSetting = true;
			}
			
			// A decrease this frame blocks an increase. Raising the level needs 10 seconds above
			// 45 FPS, while lowering it needs 1 second below 20.
			if(!bumpedSetting && timeAtCurrentSetting > minTimeBeforeIncrease && 
				normalizedFPS > highFPSThreshold ) { // if we're above highFPSThreshold bump up a quality setting level
				Log.Debug("QualitySettingsManager: frame rate high - FPS:" + normalizedFPS + 
					" current Quality Setting:" + QualitySettings.names[QualitySettings.GetQualityLevel()]);
				
				QualitySettings.IncreaseLevel(true);

				bumpedSetting = true;
			}
		}
		
		// minTimeBeforeIncrease is the larger limit, so this holds once more than 10 seconds have
		// passed. The average then restarts even without a level change.
		bool shouldCommit = (timeAtCurrentSetting > minTimeBeforeDecrease) &&
			(timeAtCurrentSetting > minTimeBeforeIncrease);
		if(bumpedSetting || shouldCommit)
		{
			Log.Debug("QualitySettingsManager: current Quality Setting:" + QualitySettings.names[QualitySettings.GetQualityLevel()] + 
				" num Frames At Previous Setting:" + framesAtCurrentSetting + " time At Previous Setting:" + timeAtCurrentSetting + " FPS:" + normalizedFPS);
			
			// Reset time and frames
			framesAtCurrentSetting = 0;
			timeAtCurrentSetting = 0;
		}
	}
	
	public void setAutoAdjust(bool autoAdjustOn) 
	{
		this.autoAdjustOn = autoAdjustOn;

		// A pinned level is never saved.
		if (IsForceOn()) {
			return;
		}
		
		// The current level is saved by name only when auto adjust is turned off. Start restores
		// it by that name.
		if (!autoAdjustOn) {
			string currentSetting = QualitySettings.names[QualitySettings.GetQualityLevel()];
			Log.Debug("QualitySettingsManager: saving saved quality setting:" + currentSetting);
			SetValueAtPlayerPrefs(userPrefsKey, QualitySettings.names[QualitySettings.GetQualityLevel()]);
		}
	}
	
	private string GetValueFromPlayerPrefs(string key) {
		if ( PlayerPrefs.HasKey(key) ) {
			return PlayerPrefs.GetString(key);
		}
		return null;
	}
	
	private void SetValueAtPlayerPrefs(string key, string value) {
		PlayerPrefs.SetString(key, value);
	}
}
