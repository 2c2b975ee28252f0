/*
 * Opens the rating popup and reports whether it is showing, through the view that
 * GameViewController holds. Open and IsOpen refresh the cached view; CloseView uses the cached
 * one, so one of them must run first.
 */
using UnityEngine;

public class AppRatingController
{
    private AppRatingViewController appRatingViewController;

    public AppRatingController()
    {
        
    }

    public void Open()
    {
        appRatingViewController = GameViewController.Instance.viewController
            .appRatingViewController;
        appRatingViewController.gameObject.SetActive(true);
    }

    public bool IsOpen()
    {
        appRatingViewController = GameViewController.Instance.viewController.appRatingViewController;
        return appRatingViewController.gameObject.activeSelf;
    }

    public void CloseView()
    {
        appRatingViewController.CloseView();
    }
}
