/*
 * Represents one gun slot in the store. On start it shows the gun's icon and marks itself
 * selected, unlocked or locked from the shared game state. A click forwards its ID and that status
 * to GunStoreController, which chooses between selecting the gun, showing its details and showing
 * a locked notice.
 */
using UnityEngine;
using UnityEngine.UI;
using Drasavo.MrGun.Game;
using Drasavo.MrGun.Utils;
using DG.Tweening;

public class GunButtonViewController : MonoBehaviour {
    public int id;
    public Image gunImage;
    public Image boundary;
    public Image selectedBg;
    public Image unlockedBg;

    /// <summary>
    /// Holds the enum's default until Start or a setter assigns it; each click sends whatever value
    /// is held.
    /// </summary>
    private ItemUnlockStatus lockStatus;
    // Use this for initialization
    void Start () {
        gunImage.sprite = GameViewController.Instance.viewController.iconsRef.guns[id%  GameViewController.Instance.viewController.iconsRef.guns.Length];

        // The selected check comes first, so the current gun shows as selected even when it is
        // also in the unlocked list.
        if (id == GameState.SharedInstance.GunID)
        {
            SetSelected();
        }
        else if(GameState.SharedInstance.UnlockedGuns.Contains(id))
        {
            SetUnlocked();
        }
        else
        {
            // A locked slot keeps its prefab look; only the status is recorded.
            this.lockStatus = ItemUnlockStatus.Locked;
        }
    }

    public void SetSelected()
    {
        gunImage.color = Color.white;
        selectedBg.gameObject.SetActive(true);
        unlockedBg.gameObject.SetActive(false);
        lockStatus = ItemUnlockStatus.Selected;
    }

    public void SetUnlocked()
    {
        lockStatus = ItemUnlockStatus.Unlocked;
        gunImage.color = Color.white;
        unlockedBg.gameObject.SetActive(true);
        selectedBg.gameObject.SetActive(false);
    }

    public void Clicked()
    {
        GameController.SharedInstance.gunStoreController.GunButtonClicked(id, lockStatus);
    }
}
