/*
 * Opens the main menu by activating the view found on the shared view controller, and closes it
 * through that view. Open must run before CloseView, which uses the stored reference.
 */
using Drasavo.MrGun.UI;
using UnityEngine;

public class MainMenuController
{
    private MainMenuViewController mainMenuViewController;
    private int enemiesAtLevel;

    public MainMenuController()
    {
    }

    public void Open()
    {
        mainMenuViewController = GameViewController.Instance.viewController.mainMenuViewController;
        mainMenuViewController.gameObject.SetActive(true);
    }

    public void CloseView()
    {
        mainMenuViewController.CloseView();
    }
}
