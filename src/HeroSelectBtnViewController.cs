/*
 * Represents one hero slot in the hero store. On start it sets its status from the shared game
 * state, checking the selected hero before the unlocked list. Its click forwards the ID and status
 * to HerosStoreController. The two setters switch the background images, hide the boundary and
 * record the status the next click will send.
 */
using UnityEngine;
using UnityEngine.UI;
using Drasavo.MrGun.Game;
using Drasavo.MrGun.Utils;

public class HeroSelectBtnViewController : MonoBehaviour {
    public int id;
    public Image heroImage;
    public Image boundary;
    public Image selectedBg;
    public Image unlockedBg;

    /// <summary>
    /// Holds the enum's default until Start or a setter assigns it.
    /// </summary>
    private ItemUnlockStatus lockStatus;

	// Use this for initialization
	void Start () {
        if (id == GameState.SharedInstance.HeroID)
        {
            SetSelected();
        }
        else if(GameState.SharedInstance.UnlockedHeros.Contains(id))
        {
            SetUnlocked();
        }
        else
        {
            this.lockStatus = ItemUnlockStatus.Locked;
        }
    }

    public void SetSelected()
    {
        heroImage.color = Color.white;
        selectedBg.gameObject.SetActive(true);
        unlockedBg.gameObject.SetActive(false);
        // The boundary is hidden for both selected and unlocked slots.
        boundary.gameObject.SetActive(false);
        lockStatus = ItemUnlockStatus.Selected;
    }

    public void SetUnlocked()
    {
       lockStatus = ItemUnlockStatus.Unlocked;
       heroImage.color = Color.white;
       unlockedBg.gameObject.SetActive(true);
       selectedBg.gameObject.SetActive(false);
        boundary.gameObject.SetActive(false);

    }

    public void Clicked()
    {
        GameController.SharedInstance.herosStoreController.HeroButtonClicked(id, lockStatus);
    }

}
