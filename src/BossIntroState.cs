/*
 * Enumerates the stages of a boss introduction, ending at Done.
 */
using UnityEngine;

public enum BossIntroState {
	WaitForEntry,
	Entry,
	FaceGunOut,
	FaceGunIn,
	Done,
}
