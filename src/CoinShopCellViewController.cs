/*
 * A shop cell that shows an item's name, description, cost and picture. Tapping it plays a tap
 * sound and asks the shop controller to buy its product.
 */
using UnityEngine;
using UnityEngine.UI;
using Drasavo.MrGun.Game;
using Drasavo.MrGun.Utils;

public class CoinShopCellViewController : MonoBehaviour {

	public Text nameText;			
	public Text Description;		
	public Text cost;		
	public Image itemImage;			
	public int id;
	[HideInInspector]
	public string productId;

	public void Purchase () {
        SoundController.Instance.PalayButtonTapSound();

		// The image position is passed along with the product id.
		GameController.SharedInstance.shopController.PurchaseItem(productId, itemImage.transform.position);
	}
}
