using UnityEngine;

/// <summary>
/// Shop logic that starts store purchases and applies coin or ad-removal rewards; the view
/// reference is set only by Open, so Open must run before CloseView. A purchase or restore works
/// without it.
/// </summary>
public class ShopController
{
    ShopViewController shopViewController;
    private int enemiesAtLevel;

    Vector3 PurchaseItemPos = Vector3.zero;

    public ShopController ()
	{
	}

    public void Open() {
        shopViewController = GameViewController.Instance.viewController.shopViewController;
        shopViewController.gameObject.SetActive(true);
    }

    public void CloseView()
    {
        shopViewController.CloseView();
    }

    public void PurchaseItem(string id,Vector3 itemPos)
    {
        // Stored so the coin reward animation can start from the tapped item once the store
        // confirms, which happens later through PurchaseComleted.
        PurchaseItemPos = itemPos;
        Drasavo.MrGun.Game.GameController.SharedInstance.iapController.PurchaseItem(id, Drasavo.MrGun.Utils.IAPPlacement.k_coinShoProduct);
    }

    public void PurchaseComleted(string id)
    {
        // Ids with no matching item data are ignored, so nothing is granted or logged for them.
        Drasavo.MrGun.Data.CoinShopItemData shopItemData = Drasavo.MrGun.Game.GameController.SharedInstance.gameMetadata.GetCoinShopItemData(id);
        if (shopItemData != null)
        {
            if (shopItemData.itemType == Drasavo.MrGun.Utils.ShopItemType.Coins)
            {
                GameViewController.Instance.viewController.coinCollectorView.AnimateReward(shopItemData.rewardAamount, PurchaseItemPos);
            }
            else if (shopItemData.itemType == Drasavo.MrGun.Utils.ShopItemType.RemoveAds)
            {
                Drasavo.MrGun.Game.GameState.SharedInstance.RemoveAd = true;
                PaisaPlugin.Instance.HideBanner();
                // Rebuilds the cells so the remove-ads item drops out of the list now that
                // RemoveAd is set; a shop not opened in this scene builds them when it opens.
                if (shopViewController != null)
                    shopViewController.InitiaiseCells();
            }

            AnalyticsController.InAppSuccessAnalytics(shopItemData.productID, shopItemData.price);
        }
    }

    public void PurchaseFailed(string error) {
        GameViewController.Instance.viewController.infoDialogController.Show(error);
    }
}
