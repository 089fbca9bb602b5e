using UnityEngine;

/// <summary>
/// The top HUD's drop-down menu (its items are scene buttons such as settings, inbox and inventory).
/// While it shows, the back button closes it; it closes when the scene starts to change.
/// </summary>
public class OverlayMenuController : MonoBehaviour
{
	public GameObject menuPanel;
	public BackButton backButton;

	private GameObject previousBackTarget;

	public void show()
	{
		if (menuPanel.activeSelf)
		{
			return;
		}
		menuPanel.SetActive(true);
		previousBackTarget = backButton.alternateTarget;
		backButton.alternateTarget = gameObject;
	}

	public void hide()
	{
		if (!menuPanel.activeSelf)
		{
			return;
		}
		menuPanel.SetActive(false);
		backButton.alternateTarget = previousBackTarget;
	}

	void OnBackButton()
	{
		hide();
	}

	void OnBeginTransitionOut()
	{
		hide();
	}
}
