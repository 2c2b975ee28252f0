/*
 * Plain data for one coin shop entry: its reward amount, item type, price and store product id.
 */
using Drasavo.MrGun.Utils;
using UnityEngine;

namespace Drasavo.MrGun.Data
{
    public class CoinShopItemData
    {
        public int ID;
        public string name;
        public string desc;
        public int rewardAamount;
        public ShopItemType itemType;
        public float price;
        public string productID;
    }
}
