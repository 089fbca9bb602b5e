/*
 * StateMachine.CrossFadeWidgetsState
 * 
 * Fade widgets out and then in with a crossfade.
 * The faded-out widgets are deactivated when the crossfade completes.
 * 
 * Done state becomes true when transition is complete
 * 
 */

using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Core;

namespace FSM {
	/// <summary>
	/// Each tween calls OnDone when it completes, so OnDone runs once per finished tween; the first
	/// completion already sets done and deactivates every targetsOut object.
	/// </summary>
	public class CrossFadeWidgetsState : State
	{
		public List<UIWidget> targetsOut;
		public List<UIWidget> targetsIn;
		/// <summary>
		/// Passed to HOTween.To as the duration of every fade, so fading out and fading in take the
		/// same time.
		/// </summary>
		public float delay;

		private bool done;

		/// <summary>
		/// Both tween lists grow on every OnEnable and are never cleared, so HideAll also kills
		/// tweens left from earlier entries into this state.
		/// </summary>
		List<Holoville.HOTween.Tweener> tweenersIn = new List<Holoville.HOTween.Tweener>();
		List<Holoville.HOTween.Tweener> tweenersOut = new List<Holoville.HOTween.Tweener>();

		void OnEnable()
		{
			// Reset so a re-entered state waits for the new fades instead of reporting done from
			// the last run.
			done = false;

			foreach(UIWidget widget in targetsOut)
			{
				//start the fade from alpha 1
				widget.gameObject.SetActive(true);
				widget.enabled = true;
				Color color = widget.color;
				color.a = 1;
				widget.color = color;

				color.a = 0;
				TweenParms parms = new TweenParms().Prop("color", color).OnComplete(OnDone);
				tweenersOut.Add( HOTween.To(widget, delay, parms) );
			}

			foreach(UIWidget widget in targetsIn)
			{
				//start the fade from alpha 0
				widget.gameObject.SetActive(true);
				widget.enabled = true;
				Color color = widget.color;
				color.a = 0;
				widget.color = color;

				color.a = 1;
				TweenParms parms = new TweenParms().Prop("color", color).OnComplete(OnDone);
				tweenersIn.Add( HOTween.To(widget, delay, parms) );
			}
		}

		void OnDone()
		{
			foreach(UIWidget widget in targetsOut)
			{
				widget.gameObject.SetActive(false);
			}

			done = true;
		}

		public override bool IsDone()
		{
			return done;
		}

		/// <summary>
		/// Kills the tweens first so none writes alpha after it is forced to 0, then hides both
		/// lists by alpha and by disabling the widget while their gameObjects stay active; done is
		/// left unchanged.
		/// </summary>
		public void HideAll()
		{
			foreach(var tween in tweenersIn)
			{
				if(tween != null)
				{
					tween.Kill();
				}
			}

			foreach(var tween in tweenersOut)
			{
				if(tween != null)
				{
					tween.Kill();
				}
			}

			foreach(UIWidget widget in targetsOut)
			{
				Color color = widget.color;
				color.a = 0;
				widget.color = color;
				widget.enabled = false;
			}

			foreach(UIWidget widget in targetsIn)
			{
				Color color = widget.color;
				color.a = 0;
				widget.color = color;
				widget.enabled = false;
			}
		}
	}
}
