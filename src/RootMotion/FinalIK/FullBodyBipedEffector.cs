/*
 * Serializable enum of nine effectors: body, shoulders, thighs, hands and feet.
 */
namespace RootMotion.FinalIK {
	using System;

	[Serializable]
	public enum FullBodyBipedEffector {
		Body,
		LeftShoulder,
		RightShoulder,
		LeftThigh,
		RightThigh,
		LeftHand,
		RightHand,
		LeftFoot,
		RightFoot
	}
}
