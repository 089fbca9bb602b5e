// Stand-in for the Unity engine (UnityEngine): Animator and Animation as data holders. Nothing animates; parameters and weights keep what is set.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public class Avatar : Object
	{
		public bool isValid { get { return true; } }
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime;

		// No controller, so no state has a name.
		public bool IsName(string name)
		{
			return false;
		}
	}

	public class Animator : Behaviour
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		Dictionary<int, float> layerWeights = new Dictionary<int, float>();

		public Avatar avatar = new Avatar();

		// No controller: no layers and no states.
		public int layerCount { get { return 0; } }

		public string GetLayerName(int layerIndex)
		{
			return "";
		}

		public float GetLayerWeight(int layerIndex)
		{
			float weight;
			return layerWeights.TryGetValue(layerIndex, out weight) ? weight : 0f;
		}

		public void SetLayerWeight(int layerIndex, float weight)
		{
			layerWeights[layerIndex] = weight;
		}

		public void SetTrigger(string name)
		{
			parameters[name] = true;
		}

		public void SetBool(string name, bool value)
		{
			parameters[name] = value;
		}

		public void SetFloat(string name, float value)
		{
			parameters[name] = value;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo();
		}

		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo();
		}
	}

	public class AnimationState
	{
		public WrapMode wrapMode;
		public int layer;
		public float speed = 1f;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		// A state is made the first time its name is asked for.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!states.TryGetValue(name, out state))
				{
					state = new AnimationState();
					states[name] = state;
				}
				return state;
			}
		}

		public bool Play()
		{
			return false;
		}

		public bool Play(string animation)
		{
			return false;
		}

		public void CrossFade(string animation)
		{
		}

		public void Stop()
		{
		}
	}
}
