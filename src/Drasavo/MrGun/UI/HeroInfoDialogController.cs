/*
 * Shows a modal card for one hero with a title, description and image. Show grows the card from
 * zero scale while the backdrop fades from clear to 200/255 opacity. Close fades and shrinks both,
 * and hides the card and backdrop only when the shrink ends.
 */
using UnityEngine;
using UnityEngine.UI;
using Drasavo.MrGun.Utils;
using DG.Tweening;

namespace Drasavo.MrGun.UI
{
    public class HeroInfoDialogController : MonoBehaviour
    {
        [SerializeField]
        Text name;
        [SerializeField]
        Text desc;
        [SerializeField]
        Image fader;
        [SerializeField]
        Transform UITransform;
        [SerializeField]
        Image heroImage;

        float scaleDuration = 0.1f;

        public void Show(string title, string description, int id)
        {
            name.text = title;
            desc.text = description;
            // The ID indexes the hero image array without wrapping, so it must be below its
            // length.
            heroImage.sprite = GameViewController.Instance.viewController.iconsRef.HeroImages[id];
            UITransform.localScale = Vector3.zero;
            this.gameObject.SetActive(true);
            // Alpha is set to 0 before the backdrop is activated, so each showing starts its fade
            // from clear.
            fader.DOFade(0, 0);
            fader.gameObject.SetActive(true);
            fader.DOFade((200.0f / 255), scaleDuration);
            UITransform.DOScale(Vector3.one, scaleDuration);
            SoundController.Instance.PalayUIOpenSound();
        }

        public void Close()
        {
            fader.DOFade(0, scaleDuration);
            // Deactivation waits for the shrink to finish so the close animation can play out.
            UITransform.DOScale(Vector3.zero, scaleDuration).OnComplete(() => {
                this.gameObject.SetActive(false);
                fader.gameObject.SetActive(false);
            });
            SoundController.Instance.PalayUICloseSound();
        }
    }
}
