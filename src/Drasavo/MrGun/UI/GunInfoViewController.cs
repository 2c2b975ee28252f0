/*
 * Pops up a details panel for one gun. Open fills the name, description, damage, bullet count and
 * icon from the game metadata, then grows the panel from zero scale while the backdrop fades to
 * 160/255 opacity. Close reverses both and deactivates the object only after the shrink ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using DG.Tweening;
using Drasavo.MrGun.Game;
using Drasavo.MrGun.Data;

namespace Drasavo.MrGun.UI
{
    public class GunInfoViewController : MonoBehaviour
    {
        public Text gunName;
        public Text gunDesc;
        public Text gunDamage;
        public Text gunBullets;

        public Image gunImage;

        public Image fader;
        public Transform UITransform;

        [HideInInspector]
        public GunData gunData;

        public float scaleDuration = 0.1f;


        public void Open(int gunId)
        {
            gunData = GameController.SharedInstance.gameMetadata.GetGunData(gunId);
            gunName.text = gunData.Name;
            gunDesc.text = gunData.Description;
            // Damage is shown at ten times its stored value, so a stored 2.5 reads as 25.
            gunDamage.text = (gunData.Damage * 10f).ToString();
            gunBullets.text = gunData.NumberOfBullets.ToString();
            // The ID is wrapped by the icon count, so with 9 icons a gun with ID 11 shows icon 2.
            gunImage.sprite = GameViewController.Instance.viewController.iconsRef.guns[gunData.ID % GameViewController.Instance.viewController.iconsRef.guns.Length];
            UITransform.localScale = Vector3.zero;
            gameObject.SetActive(true);
            fader.DOFade((160.0f / 255), scaleDuration);
            UITransform.DOScale(Vector3.one, scaleDuration);
            SoundController.Instance.PalayUIOpenSound();
        }

        public void Close()
        {

            fader.DOFade(0, scaleDuration);
            UITransform.DOScale(Vector3.zero, scaleDuration).OnComplete(()=> {
                this.gameObject.SetActive(false);
            });
            SoundController.Instance.PalayUICloseSound();
        }
    }
}
