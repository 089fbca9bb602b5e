/*
 * Lists the QualitySettingsManager's current setting names, plus two extra entries "Off" and
 * "PingPong", in a popup, and maps the chosen name back to its position in that combined list.
 */
using System.Collections.Generic;
using UnityEngine;
using Helpers;

public class ForceQualitySettingButtonController : MonoBehaviour
{
	public UIPopupList qualitySettingSelector;

	private Dictionary<string, int> settingNameToIndex = new Dictionary<string, int>();

	private void Start()
	{
		string[] currentSettingNames = Singleton<QualitySettingsManager>.Instance.GetCurrentSettingNames();
		string[] settingNames = new string[currentSettingNames.Length + 2];
		int index = 0;
		for (index = 0; index < currentSettingNames.Length; index++)
		{
			settingNames[index] = currentSettingNames[index];
		}
		// After the copy loop, index equals the setting count, so with three names "Off" lands at
		// 3 and "PingPong" at 4.
		settingNames[index] = "Off";
		index++;
		settingNames[index] = "PingPong";
		for (int i = 0; i < settingNames.Length; i++)
		{
			// If a name repeats, it keeps its later index.
			settingNameToIndex[settingNames[i]] = i;
		}
		qualitySettingSelector.items = LanguageExtensions.ToList<string, int>(settingNameToIndex.Keys);
		// forceSetting is used directly as a position in the combined list.
		qualitySettingSelector.value = settingNames[Singleton<QualitySettingsManager>.Instance.forceSetting];
	}

	public int getQualityLevel()
	{
		return settingNameToIndex[qualitySettingSelector.value];
	}
}
