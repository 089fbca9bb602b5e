using UnityEngine;

public class UIActionButtonManager : MonoBehaviour 
{
    /// <summary>
    /// Jump button image.
    /// </summary>
	public UISprite jump;
    /// <summary>
    /// Transform button image.
    /// </summary>
	public UISprite xform;
    /// <summary>
    /// Shoot button image.
    /// </summary>
	public UISprite shoot;
    /// <summary>
    /// Dash button image.
    /// </summary>
	public UISprite dash;
	
    /// <summary>
    /// Hides all action buttons.
    /// </summary>
    public void HideAll()
    {
        jump.gameObject.SetActive(false);
        xform.gameObject.SetActive(false);
        shoot.gameObject.SetActive(false);
        dash.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows all action buttons.
    /// </summary>
    public void ShowAll()
    {
        jump.gameObject.SetActive(true);
        xform.gameObject.SetActive(true);
        shoot.gameObject.SetActive(true);
        dash.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the jump button.
    /// </summary>
    public void ShowJumpButton()
    {
        jump.gameObject.SetActive(true);
    }

	/// <summary>
	/// Shows the transform button.
	/// </summary>
	public void ShowXformButton()
	{
        xform.gameObject.SetActive(true);
	}

    /// <summary>
    /// Shows the shoot button.
    /// </summary>
    public void ShowShootButton()
    {
        shoot.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the dash button.
    /// </summary>
    public void ShowDashButton()
    {
        dash.gameObject.SetActive(true);
    }

	/// <summary>
	/// Each button must carry a SpriteSwapper, or the call throws.
	/// </summary>
	public void ResetButtonSprites()
	{
		// Restores every button to its first sprite, for example after tutorial highlights.
		jump.GetComponent<SpriteSwapper>().SwitchToSprite1();
		xform.GetComponent<SpriteSwapper>().SwitchToSprite1();
		shoot.GetComponent<SpriteSwapper>().SwitchToSprite1();
		dash.GetComponent<SpriteSwapper>().SwitchToSprite1();
	}
}
