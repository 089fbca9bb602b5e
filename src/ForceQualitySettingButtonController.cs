using System.Collections.Generic;
using UnityEngine;
using Helpers;

/// <summary>
/// Options are the quality levels followed by two extra entries, so with 3 levels "Off" is index 3
/// and "PingPong" index 4.
/// </summary>
public class ForceQualitySettingButtonController : MonoBehaviour
{
	public UIPopupList qualitySettingSelector;

	private Dictionary<string, int> settingNameToIndex = new Dictionary<string, int>();

	private void Start()
	{
		string[] currentSettingNames = Singleton<QualitySettingsManager>.Instance.GetCurrentSettingNames();
		string[] array = new string[currentSettingNames.Length + 2];
		int num = 0;
		for (num = 0; num < currentSettingNames.Length; num++)
		{
			array[num] = currentSettingNames[num];
		}
		array[num] = "Off";
		num++;
		array[num] = "PingPong";
		for (int i = 0; i < array.Length; i++)
		{
			settingNameToIndex[array[i]] = i;
		}
		qualitySettingSelector.items = LanguageExtensions.ToList<string, int>(settingNameToIndex.Keys);
		// forceSetting is used as an index into the same array, so it must lie in 0..levels+1.
		qualitySettingSelector.value = array[Singleton<QualitySettingsManager>.Instance.forceSetting];
	}

	public int getQualityLevel()
	{
		return settingNameToIndex[qualitySettingSelector.value];
	}
}
