/*
 * StateMachine.FadeWidgetsState
 * 
 * Starts a fade on a list of UIWidgets,
 * lets the user set the start alpha, a negative one keeps the current one.
 * 
 * Set needs done state to true when fade is complete
 * 
 */

using System.Collections.Generic;

using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Core;

namespace FSM {
	/// <summary>
	/// A negative startAlpha keeps each widget's current alpha as the starting point of the fade.
	/// </summary>
	public class FadeWidgetsState : State
	{
		public List<UIWidget> targets;
		public float startAlpha;
		public float endAlpha;
		private float curAlpha;
		public float delay;
		
		private bool done;

		void OnEnable()
		{
			done = false;
			
			foreach(UIWidget widget in targets)
			{
				//set and animate the alpha
				widget.gameObject.SetActive(true);
				Color color = widget.color;
				color.a = startAlpha;
                if (startAlpha >= 0f)
                {
                    widget.color = color;
                }
				color.a = endAlpha;
				TweenParms parms = new TweenParms().Prop("color", color).OnComplete(OnDone);
				// The tween handles are not kept, so re-entering the state while a fade is running
				// starts a second tween on the same widget.
				HOTween.To(widget, delay, parms);
			}
		}

		/// <summary>
		/// Tracks the alpha of the first widget only. With an empty list, curAlpha never changes.
		/// </summary>
		void Update()
		{
			if(targets.Count > 0)
			{
				Color c = targets[0].color;
				curAlpha = c.a;
			}
		}

		/// <summary>
		/// Every widget's tween calls this, so done becomes true when the first fade finishes.
		/// </summary>
		void OnDone()
		{
			done = true;
		}

		public override bool IsDone()
		{
			return done;
		}
	}
}
