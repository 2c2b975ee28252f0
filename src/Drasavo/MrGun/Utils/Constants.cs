using UnityEngine;

namespace Drasavo.MrGun.Utils
{
	public class Constants
	{
		// The hero and the enemies face right with a positive x scale and left with a negative one.
		public static readonly Vector3 playerScaleRight = new Vector3(1, 1, 1);
		public static readonly Vector3 playerScaleLeft = new Vector3(-1, 1, 1);

		/// <summary>
		/// Store product ids, the same as the [SHOP] table's; index 0 is the remove-ads product.
		/// </summary>
		public static readonly string[] IAPIDs = {
			"com.example.shootinggame.removeads",
			"com.example.shootinggame.coins500",
			"com.example.shootinggame.coins1200",
			"com.example.shootinggame.coins3000",
			"com.example.shootinggame.coins7000"
		};
	}
}
