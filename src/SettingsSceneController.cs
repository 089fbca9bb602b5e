/*
 * Drives the settings screen: the music and effects volume sliders, the push-notification toggle,
 * a tutorial reset, and buttons that open the policy, service and support links in the browser.
 * Start reads the slider values from the volume controller and the toggle state from player prefs.
 * Once the session is ready, the startup callback replaces the default links with ones taken from
 * the data model's player relations. While the screen is enabled it listens for the SDK's UI
 * visibility event, muting audio while that UI is shown and resuming it when the UI hides or the
 * screen is disabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ThriftDataModel;

public class SettingsSceneController : SceneControllerBase
{
	public UISlider MusicSlider;
	public UISlider SoundSlider;
	public UIToggle NotificationCheckbox;

	protected String policyUrl = "http://app.ixdalor.com/privacy";
	protected String serviceUrl = "http://app.ixdalor.com/privacy";
	protected String supportUrl = "http://app.ixdalor.com/privacy";
	protected List<PlayerRelation> playerRelations;
	protected bool notificationEnabled = true;
	/// <summary>
	/// True until the first OnNotificationToggle call, and that first call is ignored; only later
	/// toggles save the preference and call the server.
	/// </summary>
	protected bool startState = true;
	/// <summary>
	/// Records whether the SDK UI last reported itself visible, so OnDisable knows whether audio
	/// still has to be resumed.
	/// </summary>
	private bool didMuteAudioTemporarily = false;
	
	public override void Awake() 
	{
		base.Awake ();
		Singleton<StartupManager>.Instance.Callback (() => {
			SessionReadyCallback();
		});
	}
	
	protected void SessionReadyCallback()
	{
		playerRelations = Singleton<DataModelManager>.Instance.DataModel.PlayerRelations;
		
		// Without relations, the default link values stay in place.
		if(playerRelations == null) {
			Debug.LogWarning("Settings Scene: Data model loading fail.");
			return;
		}
		
		SyncData();
	}

	void SyncData()
	{
		policyUrl = playerRelations.Find(x => x.Name == "policy").LinkUrl;
		serviceUrl = playerRelations.Find(x => x.Name == "service").LinkUrl;
		supportUrl = playerRelations.Find(x => x.Name == "support").LinkUrl;
	}

	void Start()
	{
		MusicSlider.value = Singleton<VolumeController>.Instance.GetVolume(VolumeController.VolumeType.Music);
		SoundSlider.value = Singleton<VolumeController>.Instance.GetVolume(VolumeController.VolumeType.Sfx);

		PersistentSceneObjects persistantObjs = GetComponent<PersistentSceneObjects>();
		TopHUDController hud = persistantObjs.GetPersistentObjectComponent<TopHUDController>();
		
		hud.heading.text = "설정";
		hud.subHeading.text = string.Empty;
		hud.heading.color = new Color(1, 1, 1);
		Ixdalor.SocialService.showCommunityButton(Ixdalor.Gravity.BottomLeft, "basic");
				
		if(PlayerPrefs.HasKey(Constants.PlayerPrefKeys.PushNotification)) {
			// The preference is stored as an int, and any nonzero value reads as enabled; when no
			// key exists, the default of true is kept.
			notificationEnabled = Convert.ToBoolean(PlayerPrefs.GetInt(Constants.PlayerPrefKeys.PushNotification));
		}
		
		NotificationCheckbox.value = notificationEnabled;
	}
	
	void OnEnable()
	{
		Ixdalor.Ixdalor.IxdalorUIVisible += IxdalorUIVisibleHandler;
	}
	
	/// <summary>
	/// Reverses the OnEnable subscription, hides the community button that Start shows, and resumes
	/// audio only if the SDK UI had muted it.
	/// </summary>
	void OnDisable()
	{
		Ixdalor.Ixdalor.IxdalorUIVisible -= IxdalorUIVisibleHandler;
		Ixdalor.SocialService.hideCommunityButton();

		if( didMuteAudioTemporarily == true )
		{
			Singleton<VolumeController>.Instance.ResumeAllTemorary();
		}
	}
	
	void IxdalorUIVisibleHandler( Ixdalor.Ixdalor.IxdalorUIVisibleNotification notification )
	{
		didMuteAudioTemporarily = notification.visible;
		if(notification.visible == true)
		{
			Singleton<VolumeController>.Instance.MuteAllTemporary();
		}
		else
		{
			Singleton<VolumeController>.Instance.ResumeAllTemorary();
		}
	}
	
	public void OnMusicVolChange()
	{
		Singleton<VolumeController>.Instance.SetVolume(VolumeController.VolumeType.Music, MusicSlider.value);
	}
	
	public void OnSoundVolChange()
	{
		Singleton<VolumeController>.Instance.SetVolume(VolumeController.VolumeType.Sfx, SoundSlider.value);
	}

	public void OnNotificationToggle()
	{
		if(startState) {
			startState = false;
			return;
		}
		
		notificationEnabled = NotificationCheckbox.value;
		// Stored as 1 or 0 so Start can read it back through Convert.ToBoolean.
		int newVal = Convert.ToInt32(notificationEnabled);
		PlayerPrefs.SetInt(Constants.PlayerPrefKeys.PushNotification, newVal);
		// The loading popup id is kept so the asynchronous callback hides that same popup once the
		// server answers, whether or not the call failed; an error also shows its description in
		// an OK popup.
		int id = LoadingPopupManager.Show();
		Ixdalor.RemoteNotification.setRemoteNotificationsEnabled(notificationEnabled, delegate(Ixdalor.SimpleAPIStatus status, Ixdalor.Error error){
			if(status == Ixdalor.SimpleAPIStatus.SimpleAPIStatusError)
			{
				StandardPopupDataModel dm = StandardPopupDataModel.Ok("Error", error.description, StandardPopupDataModel.StandarPopupType.Normal);
				PopupManager.Show(dm);
			}
			LoadingPopupManager.Hide(id);
		});
	}

	public void OnResetTutorial()
	{
		Singleton<ItemVisitedTracker>.Instance.ResetTutorial();
		
		StandardPopupDataModel dm = StandardPopupDataModel.Ok("아이템 튜토리얼 리셋", "튜토리얼 리셋 완료!", StandardPopupDataModel.StandarPopupType.Normal);
		PopupManager.Show(dm);
	}
	
	public void OnPrivacy()
	{
		Application.OpenURL(policyUrl);
	}
	
	public void OnService()
	{
		Application.OpenURL(serviceUrl);
	}
	
	public void OnSupport()
	{
		Application.OpenURL(supportUrl);
	}
}
