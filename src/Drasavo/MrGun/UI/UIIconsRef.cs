/*
 * Inspector-assigned sprite references: arrays for backgrounds, guns, bullets, shop items and
 * heroes, plus one placeholder sprite.
 */
using UnityEngine;

namespace Drasavo.MrGun.UI
{
	public class UIIconsRef : MonoBehaviour {
		public Sprite[] bg;
		public Sprite[] guns;
		public Sprite[] bullets;
		public Sprite[] ShopItemsImage;
		public Sprite[] HeroImages;
		public Sprite heroGadgetPlacholdeHolder;
	}
}
