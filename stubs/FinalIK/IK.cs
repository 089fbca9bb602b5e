// Stand-in for the FinalIK animation library (RootMotion.FinalIK): the IK components and their solver keep what is set; nothing is posed.
using UnityEngine;

namespace RootMotion.FinalIK
{
	public class IKSolver
	{
		public Vector3 IKPosition;
		private float IKPositionWeight = 1f;

		public float GetIKPositionWeight()
		{
			return IKPositionWeight;
		}

		public void SetIKPositionWeight(float weight)
		{
			IKPositionWeight = weight;
		}

		public void SetIKPosition(Vector3 position)
		{
			IKPosition = position;
		}

		/// <summary>
		/// Nothing renders, so there are no bones to pose.
		/// </summary>
		public void Update()
		{
		}
	}

	/// <summary>
	/// An IK component: Disable stops its own update so the caller updates the solver itself.
	/// </summary>
	public abstract class IK : MonoBehaviour
	{
		private IKSolver solver = new IKSolver();

		public IKSolver GetIKSolver()
		{
			return solver;
		}

		public void Disable()
		{
			enabled = false;
		}
	}

	public class AimIK : IK
	{
	}

	public class CCDIK : IK
	{
	}

	public class FABRIK : IK
	{
	}
}
