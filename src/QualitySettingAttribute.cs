/*
 * A marker attribute with no members, placed on minimumQualitySetting in QualityLevelSetting.
 */
using System;
using UnityEngine;

[Serializable]
public class QualitySettingAttribute : PropertyAttribute {
}
