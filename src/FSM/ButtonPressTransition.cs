/*
	This is a Transition that registers a button press if this component is attached
	to a button object in the callback OnClick.
*/

using UnityEngine;

namespace FSM {
	/// <summary>
	/// buttonPressed is never reset, so once pressed it stays ready if this state is entered again.
	/// </summary>
	public class ButtonPressTransition : Transition
	{
		private bool buttonPressed;

		public void OnClick()
		{
			buttonPressed = true;

			// We need to minimize the probability of pressing other UICamera-parented buttons after this state is done.
			CrossFadeWidgetsState crossFadeWidgets = GetComponent<CrossFadeWidgetsState>();
			if(crossFadeWidgets != null)
			{
				crossFadeWidgets.HideAll();
			}
		}
		
		public override bool IsReady(){
			return buttonPressed;
		}
	}
}
