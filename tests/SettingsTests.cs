/*
 * Tests drive settings-related controllers (the settings screen, the options mute toggles,
 * VolumeController's temporary mutes, QualitySettingsManager's auto-adjust, the debug quality
 * selector and FPS toggle, and web help links). Each builds its GameObjects inactive, wires their
 * fields, then activates them, so Awake and Start run with the wiring in place. Started marks
 * startup as finished and WithModel swaps in a test DataModel; both put the earlier state back
 * when they end. PlayerPrefs, QualitySettings, AppConfig and the time scale are process-wide, so
 * each test sets the values it reads and resets them in finally. ClosePopup stands in for a popup
 * scene and returns the model it was shown.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ThriftDataModel;
using UnityEngine;
using Xunit;

public class SettingsTests
{
	// Screens open only after startup has finished. In a process that has not booted, the StartupManager made here
	// stays disabled (its login needs the server: a boot enables it) and startup counts as finished during the test.
	sealed class Started : IDisposable
	{
		/// <summary>
		/// The private flag is reached by reflection; if the field name changes, GetField yields
		/// null and every use below throws.
		/// </summary>
		static readonly FieldInfo finished = typeof(StartupManager).GetField("finished", BindingFlags.NonPublic | BindingFlags.Instance);
		/// <summary>
		/// Field initializers run before the constructor body touches
		/// Singleton&lt;StartupManager&gt;.Instance, so this records whether a StartupManager
		/// existed beforehand.
		/// </summary>
		readonly bool created = UnityEngine.Object.FindObjectOfType(typeof(StartupManager)) == null;
		readonly bool wasFinished;

		public Started()
		{
			if (created)
			{
				Singleton<StartupManager>.Instance.enabled = false;
			}
			// The old value is kept so Dispose can put it back.
			wasFinished = (bool)finished.GetValue(Singleton<StartupManager>.Instance);
			finished.SetValue(Singleton<StartupManager>.Instance, true);
		}

		public void Dispose()
		{
			finished.SetValue(Singleton<StartupManager>.Instance, wasFinished);
		}
	}

	/// <summary>
	/// Swaps the global data model only for the length of act; finally restores it even when an
	/// assertion inside act fails.
	/// </summary>
	static void WithModel(DataModel dataModel, Action act)
	{
		DataModel old = DataModelManager.Instance.DataModel;
		// Once the game has booted, analytics snapshots look the profile's characters up in the model.
		if (old != null)
			dataModel.Characters = old.Characters;
		DataModelManager.Instance.DataModel = dataModel;
		try
		{
			act();
		}
		finally
		{
			DataModelManager.Instance.DataModel = old;
		}
	}

	// Plays the popup scene's part: its controller wakes with the shown model, then the popup is closed.
	static PopupController.Model ClosePopup()
	{
		// A new PopupController wakes with the model of the popup being shown; that model is read
		// before Close, and the frame lets the close complete.
		PopupController pc = new GameObject("popup").AddComponent<PopupController>();
		PopupController.Model shown = pc.sceneModel;
		pc.Close();
		Engine.Frame();
		return shown;
	}

	static void Forget(params string[] keys)
	{
		foreach (string key in keys)
		{
			PlayerPrefs.DeleteKey(key);
		}
	}

	[Fact]
	public void SettingsScreenVolumesNotificationsTutorialAndLinks()
	{
		DataModel dm = new DataModel();
		dm.Items = new Dictionary<int, Item>();
		dm.PlayerRelations = new List<PlayerRelation>
		{
			new PlayerRelation { Name = "support", LinkUrl = "http://support" },
			new PlayerRelation { Name = "policy", LinkUrl = "http://policy" },
			new PlayerRelation { Name = "service", LinkUrl = "http://service" }
		};
		PlayerPrefs.SetFloat(Constants.PlayerPrefKeys.MusicVolume, 0.3f);
		PlayerPrefs.SetInt(Constants.PlayerPrefKeys.PushNotification, 1);
		// Set so the tutorial reset can be seen deleting it.
		PlayerPrefs.SetString(Constants.PlayerPrefKeys.ItemHelpCallout, ":Sword");
		// With no saved SFX level the sound slider shows the default of 1.
		Forget(Constants.PlayerPrefKeys.SfxVolume);
		List<string> logs = new List<string>();
		// Captures log text, so the links opened below can be read from the "Application.OpenURL:
		// " lines logged.
		Application.RegisterLogCallback((text, stack, type) => logs.Add(text));

		// The HUD prefab stays inactive until the test runs, so its controller wakes only after
		// its fields are set.
		GameObject hud = new GameObject("TopHUD");
		hud.SetActive(false);
		GameObject labels = new GameObject("labels", typeof(UILabel), typeof(AudioSource));
		TopHUDController hudPrefab = hud.AddComponent<TopHUDController>();
		hudPrefab.heading = labels.GetComponent<UILabel>();
		// A second UILabel serves all four other label fields; heading keeps the first, so its
		// text can be checked alone.
		hudPrefab.subHeading = hudPrefab.starsLabel = hudPrefab.hardCurrencyLabel = hudPrefab.softCurrencyLabel = labels.AddComponent<UILabel>();
		hudPrefab.backgroundMusicAudio = labels.GetComponent<AudioSource>();
		GameObject root = new GameObject("Settings");
		root.SetActive(false);
		SettingsSceneController settings = root.AddComponent<SettingsSceneController>();
		settings.MusicSlider = new GameObject("music", typeof(UISlider)).GetComponent<UISlider>();
		settings.SoundSlider = new GameObject("sound", typeof(UISlider)).GetComponent<UISlider>();
		settings.NotificationCheckbox = new GameObject("push", typeof(UIToggle)).GetComponent<UIToggle>();
		PersistentSceneObjects persistent = root.AddComponent<PersistentSceneObjects>();
		// PersistentSceneObjects instantiates the HUD under the settings root; the HUD's own
		// fields are read through that instance.
		persistent.persistentObjects = new List<PersistentSceneObject> { new PersistentSceneObject { prefab = hud, parentObject = root } };
		try
		{
			using (new Started())
			{
				WithModel(dm, () =>
				{
					hud.SetActive(true);
					root.SetActive(true);
					// One frame runs Start, which loads the saved levels into the controls and
					// sets the HUD heading.
					Engine.Frame();
					Assert.Equal(0.3f, settings.MusicSlider.value);
					Assert.Equal(1f, settings.SoundSlider.value);
					Assert.True(settings.NotificationCheckbox.value);
					Assert.Equal("설정", persistent.GetPersistentObjectComponent<TopHUDController>().heading.text);

					// The slider moved by the player.
					settings.MusicSlider.value = 0.6f;
					settings.OnMusicVolChange();
					Assert.Equal(0.6f, PlayerPrefs.GetFloat(Constants.PlayerPrefKeys.MusicVolume));
					// The volume change reaches both the saved preference and the HUD instance's
					// music source.
					Assert.Equal(0.6f, persistent.GetPersistentObjectComponent<TopHUDController>().backgroundMusicAudio.volume);

					// The toggle reports Start's restore once (skipped), then the player's change.
					settings.OnNotificationToggle();
					Assert.True(Ixdalor.RemoteNotification.enabled);
					settings.NotificationCheckbox.value = false;
					settings.OnNotificationToggle();
					Assert.Equal(0, PlayerPrefs.GetInt(Constants.PlayerPrefKeys.PushNotification));
					Assert.False(Ixdalor.RemoteNotification.enabled);
					// The notification change leaves no input block from the loading popup behind.
					Assert.False(LoadingPopupManager.ShouldBlockInput);

					settings.OnResetTutorial();
					Assert.False(PlayerPrefs.HasKey(Constants.PlayerPrefKeys.ItemHelpCallout));
					// Resetting the tutorial shows a standard popup, whose message is checked
					// after ClosePopup.
					Assert.Equal("튜토리얼 리셋 완료!", ((StandardPopupDataModel)ClosePopup()).message);

					settings.OnPrivacy();
					settings.OnService();
					settings.OnSupport();
					// Substring(21) strips the 21-character "Application.OpenURL: " prefix; each
					// link is looked up by its relation name, so the order follows the calls, not
					// the list.
					Assert.Equal(new[] { "http://policy", "http://service", "http://support" }, logs.FindAll(l => l.StartsWith("Application.OpenURL: ")).ConvertAll(l => l.Substring(21)));
				});
			}
		}
		finally
		{
			Application.RegisterLogCallback(null);
			// Notifications are turned back on for later tests.
			Ixdalor.RemoteNotification.setRemoteNotificationsEnabled(true, (s, e) => { });
			Forget(Constants.PlayerPrefKeys.MusicVolume, Constants.PlayerPrefKeys.PushNotification);
			// Destroys the HUD instance made from the prefab; the prefab itself goes in the loop
			// below.
			UnityEngine.Object.DestroyImmediate(persistent.persistentObjects[0].GetInstance());
			foreach (GameObject go in new[] { root, hud, labels, settings.MusicSlider.gameObject, settings.SoundSlider.gameObject, settings.NotificationCheckbox.gameObject })
			{
				UnityEngine.Object.DestroyImmediate(go);
			}
		}
	}

	[Fact]
	public void OptionsMuteRestoresTheLevelAndTemporaryMutesLeaveItSaved()
	{
		PlayerPrefs.SetFloat(Constants.PlayerPrefKeys.MusicVolume, 0.7f);
		// 0.02 lies below the 0.05 mute threshold, so the SFX toggle starts off.
		PlayerPrefs.SetFloat(Constants.PlayerPrefKeys.SfxVolume, 0.02f);
		List<float[]> heard = new List<float[]>();
		VolumeController.SetVolumeDelegate listener = (sfx, m) => heard.Add(new[] { sfx, m });
		VolumeController volume = Singleton<VolumeController>.Instance;
		GameObject go = new GameObject("options");
		go.SetActive(false);
		OptionsMenuController options = go.AddComponent<OptionsMenuController>();
		options.BGMCheckbox = go.AddComponent<UIToggle>();
		options.SFXCheckbox = go.AddComponent<UIToggle>();
		try
		{
			go.SetActive(true);
			// Below 0.05 counts as muted.
			Assert.True(options.BGMCheckbox.value);
			Assert.False(options.SFXCheckbox.value);

			options.BGMCheckbox.value = false;
			options.OnEnableBGM();
			Assert.True(volume.IsMuted(VolumeController.VolumeType.Music));
			options.BGMCheckbox.value = true;
			options.OnEnableBGM();
			// Unmuting brings back the saved 0.7.
			Assert.Equal(0.7f, volume.GetVolume(VolumeController.VolumeType.Music));
			// A near-silent level is not restored: full volume instead.
			options.SFXCheckbox.value = true;
			options.OnEnableSFX();
			Assert.Equal(1f, volume.GetVolume(VolumeController.VolumeType.Sfx));

			volume.RegisterVolumeController(listener);
			volume.MuteAllTemporary();
			volume.SetVolume(VolumeController.VolumeType.Music, 0.5f);
			volume.MuteSFXTemporary();
			volume.ResumeAllTemorary();
			volume.MuteSFXTemporary();
			volume.ResumeSFXTemporary();
			// Each report reads sfx/music: music set to 0.5 under a full mute is still heard as
			// 0/0 but comes back as 0.5 after the resume, and the temporary SFX mute silences only
			// sfx.
			Assert.Equal(new[] { "1/0.7", "0/0", "0/0", "1/0.5", "0/0.5", "1/0.5" }, heard.ConvertAll(h => h[0] + "/" + h[1]));
			// A level set during a temporary mute is still saved.
			Assert.Equal(0.5f, PlayerPrefs.GetFloat(Constants.PlayerPrefKeys.MusicVolume));
		}
		finally
		{
			volume.RemoveVolumeController(listener);
			volume.ResumeAllTemorary();
			Forget(Constants.PlayerPrefKeys.MusicVolume, Constants.PlayerPrefKeys.SfxVolume);
			UnityEngine.Object.DestroyImmediate(go);
		}
	}

	// Frames of about 2 ms real time, stretched by the time scale to look like frames of the given rate, until the condition holds.
	static float RunAtFps(float fps, Func<bool> until, float maxSeconds)
	{
		float start = Time.time;
		float scale = Time.timeScale;
		// For example at 10 fps the scale is 1/10/0.0021, about 47.6, so each frame of about 2.1
		// ms real time moves game time by about 0.1 s; the loop's time limit is in game time too.
		Time.timeScale = 1f / fps / 0.0021f;
		try
		{
			while (!until() && Time.time - start < maxSeconds)
			{
				System.Threading.Thread.Sleep(2);
				Engine.Frame();
			}
		}
		finally
		{
			Time.timeScale = scale;
		}
		// Game time taken, checked by the callers against the expected adjustment delays.
		return Time.time - start;
	}

	[Fact]
	public void QualityRestoresTheSavedLevelAndFollowsTheFrameRate()
	{
		int level = QualitySettings.GetQualityLevel();
		PlayerPrefs.SetString("QualitySetting", "Good");
		QualitySettings.SetQualityLevel(0);
		QualitySettingsManager quality = new GameObject("quality").AddComponent<QualitySettingsManager>();
		try
		{
			Engine.Frame();
			// "Good" is level 3, counting Fastest, Fast, Simple, Good from 0.
			Assert.Equal(3, QualitySettings.GetQualityLevel());

			// Off, the level stays whatever the frame rate.
			RunAtFps(10f, () => false, 1.5f);
			Assert.Equal(3, QualitySettings.GetQualityLevel());

			quality.setAutoAdjust(true);
			// At 10 fps the manager drops one level, to 2, after 1 to 1.5 s of game time.
			float took = RunAtFps(10f, () => QualitySettings.GetQualityLevel() != 3, 3f);
			Assert.Equal(2, QualitySettings.GetQualityLevel());
			Assert.InRange(took, 1f, 1.5f);

			// At 80 fps it climbs back to 3 after 10 to 10.6 s.
			took = RunAtFps(80f, () => QualitySettings.GetQualityLevel() != 2, 12f);
			Assert.Equal(3, QualitySettings.GetQualityLevel());
			Assert.InRange(took, 10f, 10.6f);

			QualitySettings.SetQualityLevel(1);
			quality.setAutoAdjust(false);
			// Turning auto-adjust off saves the current level's name, level 1 being "Fast".
			Assert.Equal("Fast", PlayerPrefs.GetString("QualitySetting"));

			// A forced level is held and not saved.
			quality.forceSetting = 4;
			quality.setAutoAdjust(true);
			RunAtFps(10f, () => false, 1.5f);
			Assert.Equal(4, QualitySettings.GetQualityLevel());
			quality.setAutoAdjust(false);
			Assert.Equal("Fast", PlayerPrefs.GetString("QualitySetting"));
		}
		finally
		{
			Forget("QualitySetting");
			QualitySettings.SetQualityLevel(level);
			UnityEngine.Object.DestroyImmediate(quality.gameObject);
		}
	}

	[Fact]
	public void DebugForceQualitySelectorAndFpsOverlay()
	{
		bool enableFPS = AppConfig.enableFPS;
		// Created first, so the selector finds a manager when it wakes on the next activation.
		Singleton<QualitySettingsManager>.Instantiate();
		Engine.Frame();
		GameObject go = new GameObject("debug");
		go.SetActive(false);
		ForceQualitySettingButtonController force = go.AddComponent<ForceQualitySettingButtonController>();
		force.qualitySettingSelector = go.AddComponent<UIPopupList>();
		ShowHideFPSCeckboxController fps = new GameObject("fps", typeof(UIToggle), typeof(ShowHideFPSCeckboxController)).GetComponent<ShowHideFPSCeckboxController>();
		try
		{
			AppConfig.enableFPS = false;
			go.SetActive(true);
			Engine.Frame();
			// The quality names followed by "Off" and "PingPong"; with no level forced the
			// selector shows "Off".
			Assert.Equal(new List<string> { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic", "Off", "PingPong" }, force.qualitySettingSelector.items);
			Assert.Equal("Off", force.qualitySettingSelector.value);
			force.qualitySettingSelector.value = "PingPong";
			// "PingPong" is index 7 in that list.
			Assert.Equal(7, force.getQualityLevel());

			UIToggle fpsBox = fps.GetComponent<UIToggle>();
			Assert.False(fpsBox.value);
			fpsBox.value = true;
			// The toggle turns on both the config flag and the profiler's FPS display.
			fps.onToggle();
			Assert.True(AppConfig.enableFPS);
			Assert.True(Singleton<BasicProfiler>.Instance.ShowFPS);
			Assert.True(Singleton<BasicProfiler>.Instance.enabled);
			fpsBox.value = false;
			fps.onToggle();
			Assert.False(Singleton<BasicProfiler>.Instance.enabled);
		}
		finally
		{
			AppConfig.enableFPS = enableFPS;
			Singleton<BasicProfiler>.Instance.ShowFPS = enableFPS;
			UnityEngine.Object.DestroyImmediate(go);
			UnityEngine.Object.DestroyImmediate(fps.gameObject);
		}
	}

	[Theory]
	[InlineData("Gacha", "http://help/gacha")]
	[InlineData("Unknown", "http://help")]
	public void WebLinkOpensItsHelpPageOrTheDefault(string key, string url)
	{
		DataModel dm = new DataModel();
		// "Unknown" has no entry, so its button falls back to the "Default" link.
		dm.TutorialLinks = new Dictionary<string, TutorialLink> { { "Default", new TutorialLink { LinkUrl = "http://help" } }, { "Gacha", new TutorialLink { LinkUrl = "http://help/gacha" } } };
		GameObject go = new GameObject("link");
		go.SetActive(false);
		go.AddComponent<WebLinkButtonController>().linkKey = key;
		try
		{
			using (new Started())
			{
				WithModel(dm, () =>
				{
					go.SetActive(true);
					Engine.Frame();
					// Sends the click message a UI button would send, to any receiver on the
					// object.
					go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
					WebviewPopupSceneModel popup = Assert.IsType<WebviewPopupSceneModel>(ClosePopup());
					Assert.Equal(url, popup.url);
					Assert.Equal("도움말", popup.title);
				});
			}
		}
		finally
		{
			UnityEngine.Object.DestroyImmediate(go);
		}
	}
}
