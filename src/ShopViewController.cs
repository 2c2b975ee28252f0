/*
 * Builds the coin shop list each time the panel is enabled. It reloads the items from game
 * metadata, picks a background from the current level's enemy, then replaces all cells with fresh
 * ones. The remove-ads item is skipped once ads are removed, and InitiaiseCells can be called
 * again from outside to rebuild the list.
 */
using System.Collections.Generic;
using Drasavo.MrGun.Game;
using Drasavo.MrGun.Utils;
using UnityEngine;
using UnityEngine.UI;


public class ShopViewController : MonoBehaviour
{
    public Text coinsText;
    public GameObject cellRef;
    public Transform itemsContainer;
    public GameObject fader;
    public Image bg;

    List<Drasavo.MrGun.Data.CoinShopItemData> shopItemslist;

    public void OnEnable(){

        shopItemslist = GameController.SharedInstance.gameMetadata.GetAllShopItems();
        fader.SetActive(true);
        LoadBackground();
        InitiaiseCells();
        SoundController.Instance.PalayUIOpenSound();
    }

    void LoadBackground()
    {
        int character = GameController.SharedInstance.gameMetadata.GetEnemyIdAtLevel(GameState.SharedInstance.Level);
        // Cycles through the background sprites by enemy id: with 4 sprites, id 1 maps to 0 and id
        // 6 to (6-1)%4 = 1.
        int currIndex = (character - 1) % GameViewController.Instance.viewController.iconsRef.bg.Length;
        Sprite sprite = GameViewController.Instance.viewController.iconsRef.bg[currIndex];
        bg.sprite = sprite;
    }


	public void InitiaiseCells(){

		DeleteAllChildern (itemsContainer);

		for (int i = 0; i < shopItemslist.Count; i++) {

			Drasavo.MrGun.Data.CoinShopItemData shopItem = shopItemslist [i];
            // Skipping does not shift i, so later cells still take ShopItemsImage[i] by list
            // position; that array needs at least as many entries as the list.
            if(shopItem.itemType == ShopItemType.RemoveAds && GameState.SharedInstance.RemoveAd)
            {
                continue;
            }
			GameObject go = Instantiate (cellRef, itemsContainer);

			CoinShopCellViewController cell = go.GetComponent<CoinShopCellViewController> ();

			//item name
			cell.nameText.text = shopItem.name;

			//item description
			cell.Description.text = shopItem.desc;

			//item cost
            string localisedPrice = GameController.SharedInstance.iapController.GetLocalisedPriceString(shopItem.productID);

			// Falls back to the metadata price when the store gives no localised string.
			cell.cost.text = localisedPrice == string.Empty ? shopItem.price.ToString () : localisedPrice;

			//sending product Id to buy in case of purchasable coins
			cell.productId = shopItem.productID;

			//item image
			cell.itemImage.sprite = GameViewController.Instance.viewController.iconsRef.ShopItemsImage [i];
		}
	}

	void DeleteAllChildern(Transform parent){
		CoinShopCellViewController[] allChildren = parent.GetComponentsInChildren<CoinShopCellViewController> ();
		foreach (var child in allChildren) {
			Destroy (child.gameObject);
		}
	}

	public void BackClicked(){
		GameViewController.Instance.viewController.OpenView (Views.MainMenu);
	}

    public void CloseView(){

        gameObject.SetActive(false);
        SoundController.Instance.PalayUICloseSound();
    }
}
