/*
 * Holds the gun store's rules, with GunStoreViewController as its screen. Open caches and shows
 * the view, button clicks are routed by the slot's status, and UnlockRandomGun charges the current
 * page's price for a random still-locked gun on that page. Selecting moves the selected mark
 * between slot buttons, stores the new gun ID in the shared game state, refreshes the hero preview
 * and reports the choice to analytics. Open must run before any other call, because each one uses
 * the cached view.
 */
using UnityEngine;
using Drasavo.MrGun.UI;
using Drasavo.MrGun.Data;
using Drasavo.MrGun.Game;
using System.Collections.Generic;
using Drasavo.MrGun.Utils;

public class GunStoreController {
    GunStoreViewController gunStoreViewController;

    private int enemiesAtLevel = 0;


    public void Open()
    {
        gunStoreViewController = GameViewController.Instance.viewController.gunStoreViewController;
        gunStoreViewController.gameObject.SetActive(true);
    }


    public void GunButtonClicked(int id, Drasavo.MrGun.Utils.ItemUnlockStatus gunStatus)
    {
       // An unlocked slot becomes the selection, the selected slot opens its details panel, and
       // anything else gets the locked notice.
       if(gunStatus == Drasavo.MrGun.Utils.ItemUnlockStatus.Unlocked)
        {
            SelectGun(id);
        }
        else if(gunStatus == Drasavo.MrGun.Utils.ItemUnlockStatus.Selected)
        {
            gunStoreViewController.gunInfoViewController.Open(id);
        }
       else
        {
            // Show Locked
            GameViewController.Instance.viewController.infoDialogController.Show("This gun is locked. Please unlock it first to use it or see its details!");
        }

    }

    void SelectGun(int id)
    {
        // Buttons are indexed by gun ID, so the array order must match the IDs. The old selection
        // is demoted before the new one is marked, so when id equals the current gun it ends up
        // selected.
        gunStoreViewController.gunButtons[Drasavo.MrGun.Game.GameState.SharedInstance.GunID].SetUnlocked();
        gunStoreViewController.gunButtons[id].SetSelected();
        Drasavo.MrGun.Game.GameState.SharedInstance.GunID = id;
        gunStoreViewController.UpdateHeroGun();
        AnalyticsController.SendGunSelected(id);
    }

    public void UnlockRandomGun()
    {
        // Each page covers nine IDs, both ends inclusive: page 0 is 0 to 8, page 1 is 9 to 17 and
        // page 2 is 18 to 26. Any other page falls back to page 0's range and price.
        int start = 0;
        int end = 8;
        int unlockPrice = Drasavo.MrGun.Utils.Configs.GunsPage1Price;

        if (gunStoreViewController.scrollRectSnapController.currentPage == 1)
        {
            start = 9;
            end = 17;
            unlockPrice = Drasavo.MrGun.Utils.Configs.GunsPage2Price;
        }
        else if(gunStoreViewController.scrollRectSnapController.currentPage == 2)
        {
            start = 18;
            end = 26;
            unlockPrice = Drasavo.MrGun.Utils.Configs.GunsPage3Price;
        }

        // The price is checked before looking for locked guns, so the all-unlocked notice appears
        // only to a player who could afford the page.
        if (GameState.SharedInstance.Coins >= unlockPrice)
        {
            List<int> lockedGuns = new List<int>();
            //Get random gun that we didnt get yet
            for (int i = start; i <= end; i++)
            {
                if (!GameState.SharedInstance.IsUnlockedGun(i))
                {
                    lockedGuns.Add(i);
                }
            }
            // An empty list means every ID in the page's range is unlocked, and no coins are
            // taken. Otherwise the int form of Random.Range, which excludes its upper bound, picks
            // an index into the list.
            if (lockedGuns.Count == 0)
            {
                GameViewController.Instance.viewController.infoDialogController.Show("All Guns here are UNLOCKED. Please move to next page!");
            }
            else
            {
                // Get Random Index
                int rand = UnityEngine.Random.Range(0, lockedGuns.Count);

                // Retrive random weapon from the list
                int id = lockedGuns[rand];

                // Deduct Fee
                GameState.SharedInstance.Coins -= unlockPrice; ;

                // Save to database
                GameState.SharedInstance.UnlockGun(id);

                // The charge and the unlock happen before this refresh and the selection; with 100
                // coins and a price of 40, the balance becomes 60.
                GameViewController.Instance.viewController.RefreshCoinsText();

                // Select this gun
                SelectGun(id);
            }
        }
        else
        {
            GameViewController.Instance.viewController.infoDialogController.Show("Not engough Gold. Purchase it from Coin Market!");
        }
      
    }

    public void CloseView()
    {
        gunStoreViewController.CloseView();
    }



}
