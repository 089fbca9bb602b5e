/*
 * Serializable enum naming four limb chains: both arms and both legs.
 */
namespace RootMotion.FinalIK {
	using System;

	[Serializable]
	public enum FullBodyBipedChain {
		LeftArm,
		RightArm,
		LeftLeg,
		RightLeg,
	}
}
