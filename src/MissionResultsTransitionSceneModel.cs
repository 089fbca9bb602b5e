/*
 * Carries a callback taking an int and a MissionFinishRequest, plus a score and a stored request;
 * it has no logic.
 */
using System;
using UnityEngine;
using ThriftDataModel;
using ThriftProtocol;

public class MissionResultsTransitionSceneModel : SceneModel
{
	public Action<int, ThriftProtocol.Mission.MissionFinishRequest> SendFinishMissionRequest;
	public int levelScore;
	public ThriftProtocol.Mission.MissionFinishRequest mfr;
}
