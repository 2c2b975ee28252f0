/*
 * Shows a popup asking the player to rate the app. Enabling it grows the panel from zero scale
 * while the fader fades in over scaleDuration; CloseView reverses both and deactivates the object
 * once the shrink ends. Rate Us opens the store page and marks rating as done.
 */
using Drasavo.MrGun.Database;
using Drasavo.MrGun.Game;
using Drasavo.MrGun.Utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AppRatingViewController : MonoBehaviour
{

    public Text heading;
    public Text Detail;
    public Image fader;
    public Transform UITransform;
    public float scaleDuration = 0.1f;


    private void OnEnable()
    {
        Open();
    }

    private void Open()
    {
        UITransform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        fader.DOFade(0.627451f, scaleDuration);
        UITransform.DOScale(Vector3.one, scaleDuration);
        SoundController.Instance.PalayUIOpenSound();
    }

    public void CloseView()
    {
        fader.DOFade(0.0f, scaleDuration);
        UITransform.DOScale(Vector3.zero, scaleDuration).OnComplete(() => { gameObject.SetActive(false); });
        SoundController.Instance.PalayUICloseSound();
    }

    public void LaterButtonPressed()
    {
        // Starts from 1 when unset, so the first Later stores 2 and GameViewController moves the
        // prompt from level 5 to level 10.
        int laterCount = DatabaseManager.GetInt("AppRatingLaterCount", 1);
        laterCount++;
        DatabaseManager.SetInt("AppRatingLaterCount",laterCount);

        GameViewController.Instance.viewController.CloseView(Views.AppRating);
        SoundController.Instance.PalayButtonTapSound();
    }

    public void RateUsPressed()
    {
        var url = "market://details?id=" + Application.identifier;
        Application.OpenURL(url);

        DatabaseManager.SetBool("AppRatingDone", true);
        GameViewController.Instance.viewController.CloseView(Views.AppRating);
        SoundController.Instance.PalayButtonTapSound();
    }

}
