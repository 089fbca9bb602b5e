/*
 * Sprite image definition tagged with an objective type and description text.
 */
using UnityEngine;
using System;
using ThriftProtocol;
using ThriftDataModel;

[Serializable]
public class ObjectiveInfo : SpriteImageDef
{
	public ObjectiveType objectiveType;
	public string objectiveDesc;
}
