/*
 * Opens the settings screen by activating the settings view, which runs its OnEnable setup, and
 * closes it through that same view.
 */
using UnityEngine;
using Drasavo.MrGun.Server;
using Drasavo.MrGun.Game;
using Drasavo.MrGun.Utils;
using Drasavo.MrGun.UI;

public class SettingsController
{
    SettingsViewController settingsViewController;

    public void Open()
    {       
        settingsViewController = GameViewController.Instance.viewController.settingsViewController;    
        settingsViewController.gameObject.SetActive(true);
    }

    /// <summary>
    /// Open must run first, because it is what sets settingsViewController.
    /// </summary>
    public void CloseView()
    {  
        settingsViewController.CloseView();
    }
}
