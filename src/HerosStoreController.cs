/*
 * Holds the hero store's rules behind HerosStoreViewController. Open caches and shows the view, a
 * click on an unlocked hero selects it, and UnlockRandomHero charges the configured price for a
 * random still-locked hero. Selection moves the selected mark between hero buttons. Only when the
 * ID actually changes does it store the ID in the shared game state, rebuild the preview and
 * report it to analytics. Open must run before the other calls, because they all use the cached
 * view.
 */
using UnityEngine;
using Drasavo.MrGun.UI;
using Drasavo.MrGun.Data;
using System.Collections.Generic;
using Drasavo.MrGun.Utils;

public class HerosStoreController {
    HerosStoreViewController herosStoreViewController;

    private int enemiesAtLevel = 0;


    public void Open()
    {
        herosStoreViewController = GameViewController.Instance.viewController.herosStoreViewController;
        herosStoreViewController.gameObject.SetActive(true);
    }


    /// <summary>
    /// Clicking the hero that is already selected does nothing.
    /// </summary>
    public void HeroButtonClicked(int id, Drasavo.MrGun.Utils.ItemUnlockStatus heroStatus)
    {
       if(heroStatus == Drasavo.MrGun.Utils.ItemUnlockStatus.Unlocked)
        {
            SelectHero(id);
        }
        else if(heroStatus == Drasavo.MrGun.Utils.ItemUnlockStatus.Selected)
        {
            
        }
       else
        {
            // Show Locked
            GameViewController.Instance.viewController.infoDialogController.Show("This hero is locked. Please unlock it first to select!");
        }

    }

    void SelectHero(int id)
    {
        // Buttons are indexed by hero ID. Demoting first and then marking means reselecting the
        // current hero leaves it selected without touching the game state.
        herosStoreViewController.heroButtons[Drasavo.MrGun.Game.GameState.SharedInstance.HeroID].SetUnlocked();
        herosStoreViewController.heroButtons[id].SetSelected();
        if (id != Drasavo.MrGun.Game.GameState.SharedInstance.HeroID)
        {
            Drasavo.MrGun.Game.GameState.SharedInstance.HeroID = id;
            herosStoreViewController.SetPlayer();
            AnalyticsController.SendHeroSelected(id);
        }
    }

    public void UnlockRandomHero()
    {
        if(Drasavo.MrGun.Game.GameState.SharedInstance.Coins >= Configs.CharacterUnlockPrice  )
        {
            // Only IDs 0 to 2 inclusive are candidates, so three heroes can be unlocked this way.
            int start = 0;
            int end = 2;

            List<int> lockedHeros = new List<int>();
            //Get random hero that we didnt get yet
            for (int i = start; i <= end; i++)
            {
                if (!Drasavo.MrGun.Game.GameState.SharedInstance.IsUnlockedHero(i))
                {
                    lockedHeros.Add(i);
                }
            }
            // With no locked hero left, the notice is shown and no coins are taken. Otherwise an
            // index from 0 to Count minus 1 is drawn.
            if (lockedHeros.Count == 0)
            {
                GameViewController.Instance.viewController.infoDialogController.Show("Congratulations! \nAll Heros are UNLOCKED!");
            }
            else
            {
                // Get Random Index
                int rand = UnityEngine.Random.Range(0, lockedHeros.Count);

                // Retrive random hero from the list
                int id = lockedHeros[rand];

                // Deduct Fee
                Drasavo.MrGun.Game.GameState.SharedInstance.Coins -= Configs.CharacterUnlockPrice; ;

                // Save to database
                Drasavo.MrGun.Game.GameState.SharedInstance.UnlockHero(id);

                // The refresh comes after the charge and the unlock; with 500 coins and a price of
                // 200, the balance becomes 300 before the hero is selected.
                GameViewController.Instance.viewController.RefreshCoinsText();

                // Select this Hero
                SelectHero(id);
            }
        }
        else
        {
            GameViewController.Instance.viewController.infoDialogController.Show("Not engough Gold. Purchase it from Coin Market!");
        }
      
    }

    public void CloseView()
    {
        herosStoreViewController.CloseView();
    }



}
