using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles displaying the Pause menu sub-menus for the two minigame levels. Child of BackButtonController scene.
/// </summary>
public class MinigamePauseMenuController : MonoBehaviour
{
    // These are in the hierarchy and assigned via the editor
    public GameObject PauseButton;
    public GameObject PauseMenu;
    public GameObject OptionsMenu;
    public GameObject HelpMenu;
    public GameObject Overlay;
    public GameObject QuitDialog;
    public GameObject HelpImage;
    public GameObject QuitButton;
    public BackButton backButton;
    /// <summary>
    /// The top of the stack is the only visible menu; those underneath are hidden until it is
    /// popped.
    /// </summary>
    private Stack<GameObject> menusDisplaying = new Stack<GameObject>();

    /// <summary>
    /// Handles pausing the game. Called via OnClick UIButton message.
    /// </summary>
    public void OnPause()
    {
        PauseButton.SetActive(false);
        // onlyAllowOne stops repeated pause presses from stacking extra pause menus.
        DisplayMenu(PauseMenu, true);
        Overlay.SetActive(true);
    }

    /// <summary>
    /// Handles resuming the game. Called via OnClick UIButton message.
    /// </summary>
    public void OnResume()
    {
        PauseButton.SetActive(true);
        CloseMenu();
        Overlay.SetActive(false);
    }

    /// <summary>
    /// Handles displaying the options menu. Called via OnClick UIButton message.
    /// </summary>
    public void OnOptions()
    {
        DisplayMenu(OptionsMenu);
    }

    /// <summary>
    /// Handles displaying the help menu. Called via OnClick UIButton message.
    /// </summary>
    public void OnHelp()
    {
        DisplayMenu(HelpMenu);
    }

    /// <summary>
    /// Handles display of quit dialog. Called via OnClick UIButton message.
    /// </summary>
    public void OnQuit()
    {
        DisplayMenu(QuitDialog);
    }

    /// <summary>
    /// Handles display of help dialog. Called via OnClick UIButton message.
    /// </summary>
    public void OnHelpImageDisplay()
    {
        DisplayMenu(HelpImage);
    }

    /// <summary>
    /// Handles back button press. Called via the BackButtonController.
    /// </summary>
    public bool OnBackButton()
    {
        // The bottom pause menu is never closed by Back; returning false lets the caller handle
        // it.
        if (menusDisplaying.Count > 1)
        {
            CloseMenu();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Handles closing the current menu. This is generally a "back" action.
    /// </summary>
    public void OnClose()
    {
        CloseMenu();
    }

    private void DisplayMenu(GameObject menu, bool onlyAllowOne = false)
    {
        if (onlyAllowOne)
        {
            foreach (GameObject menuItem in menusDisplaying)
            {
                if (menuItem == menu)
                {
                    return;
                }
            }
        }

        // The quit button is hidden for mission id 9999 and refreshed on every menu change.
        QuitButton.SetActive(Singleton<MissionManager>.Instance.missionId != Constants.tutMissionId);

        if (menusDisplaying.Count > 0)
        {
            menusDisplaying.Peek().SetActive(false);
        }

        menu.SetActive(true);
        menusDisplaying.Push(menu);
    }

    private void CloseMenu()
    {
        if (menusDisplaying.Count > 0)
        {
            // Shows the menu beneath the one closed, so backing out returns one level.
            menusDisplaying.Pop().SetActive(false);
        }

        if (menusDisplaying.Count > 0)
        {
            menusDisplaying.Peek().SetActive(true);
        }
    }
}
