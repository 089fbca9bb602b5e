/*
 * Chains reveal animations through GameObjects linked by nextObject: PrepareAnimation walks the
 * whole chain so each link can set up its start state, then StartAnimating on the first link runs
 * them in order, each link starting the next from DoneAnimating.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class AnimateIn : MonoBehaviour {
	
	public GameObject nextObject;
	
	public virtual void PrepareAnimation() {
		if (nextObject) {
			// The next object must carry an AnimateIn component or subclass.
			nextObject.GetComponent<AnimateIn>().PrepareAnimation();
		}
	}
	
	public virtual void StartAnimating() {
		DoneAnimating();
	}
	
	protected virtual void DoneAnimating() {
		if (nextObject) {
			nextObject.GetComponent<AnimateIn>().StartAnimating();
		}
	}
}

public class AnimateInFade : AnimateIn {
	
	public override void PrepareAnimation() {
		base.PrepareAnimation();
		gameObject.SetActive(false);
	}
	
	public override void StartAnimating() {
		gameObject.SetActive(true);
		SequenceParms sequence = new SequenceParms().OnComplete(DoneAnimating);
		Sequence moveSequence = new Sequence(sequence);
		
		UISprite fadeSprite = GetComponent<UISprite>();
		Color startColor = fadeSprite.color;
		startColor.a = 0;
		// From tweens from the given value back to the current one, so the sprite fades from alpha
		// 0 to its own colour.
		moveSequence.Append( HOTween.From(fadeSprite, 0.5f, "color", startColor) );
		
		moveSequence.Play();
	}
}
