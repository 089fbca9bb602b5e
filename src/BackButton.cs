/*
 * Handles the back action from a click or the Escape key, at most once per 0.75 seconds. It sends
 * OnBackButton to an alternate target when one is set; otherwise it pops a scene or asks to quit.
 */
using UnityEngine;

public class BackButton : MonoBehaviour {
	
	public GameObject alternateTarget;
	
	private float lastClickTime = 0;

	private void OnClick()
	{
		if( !enabled || LoadingPopupManager.ShouldBlockInput )
			return;
		
		// Debounce presses
		if( (RealTime.time - lastClickTime) < 0.75f )
			return;
		lastClickTime = RealTime.time;

		if( alternateTarget ) 
		{
			alternateTarget.SendMessage("OnBackButton", SendMessageOptions.DontRequireReceiver);
		} 
		else if (PopupManager.PopupCount == 0 && !SceneTransitionManager.PopScene())
		{
			// Reached only when no popup is open and PopScene returns false.
			ConfirmQuitApplication();
		}
	}

	public static void ConfirmQuitApplication()
	{
		PopupManager.Show(StandardPopupDataModel.CancelOk(
			"게임 종료",
			"게임을 정말로 종료하시겠습니까?",
			QuitUtility.Quit));
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && !UICamera.IsBlockingInput() && PopupManager.PopupCount == 0)
		{
			OnClick();
		}
	}
}
