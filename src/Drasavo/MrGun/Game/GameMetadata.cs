/*
 * Holds the game's static definitions in memory: enemies, levels, guns, heroes and coin-shop
 * items, each in its own dictionary keyed by ID. The Add methods fill the dictionaries, and adding
 * a duplicate ID throws. The getters index directly, so an unknown ID throws KeyNotFoundException
 * rather than returning null. Shop items can also be looked up by product ID string.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Drasavo.MrGun.Utils;
using Drasavo.MrGun.Data;

namespace Drasavo.MrGun.Game
{
	public class GameMetadata  {
		
		Dictionary<int, EnemyData> enemyData;
		Dictionary<int, LevelData> levelData;
		Dictionary<int, GunData> gunData;
		Dictionary<int, HeroData> heroData;
		Dictionary<int, CoinShopItemData> coinshopData;

		public GameMetadata() {
			enemyData = new Dictionary<int, EnemyData> ();
			levelData = new Dictionary<int, LevelData> ();
			gunData = new Dictionary<int, GunData> ();
			heroData = new Dictionary<int, HeroData> ();
			coinshopData = new Dictionary<int, CoinShopItemData> ();
		}

		public void AddEnemyData(EnemyData data) {
			enemyData.Add(data.ID, data);
		}

		public EnemyData GetEnemyData(int id) {
			return enemyData [id];
		}

		public void AddLevelData(LevelData data) {
			levelData.Add(data.ID, data);
		}

		public LevelData GetLevelData(int id) {
			return levelData [id];
		}

		public int GetLevelCount() {
			return levelData.Count;
		}

		/// <summary>
		/// Here level is a key in levelData, the same ID used in AddLevelData.
		/// </summary>
		public int GetEnemyCountAtLevel(int level) {
			return levelData [level].EnemiesAtLevel;
		}

		public int GetEnemyIdAtLevel(int level) {
			return levelData [level].EnemyID;
		}

		public void AddGunData(GunData data) {
			gunData.Add(data.ID, data);
		}
		
		public GunData GetGunData(int id) {
			return gunData [id];
		}

		public void AddHeroData(HeroData data) {
			heroData.Add(data.ID, data);
		}

		public HeroData GetHeroData(int id) {
			return heroData[id];
		}

		public void AddCoinShopItemData(CoinShopItemData data) {
			coinshopData.Add(data.ID, data);
		}


		public CoinShopItemData GetCoinShopItemData(int id) {
			return coinshopData[id];
		}

		/// <summary>
		/// A linear scan that returns the first item whose productID matches, or null when none
		/// matches.
		/// </summary>
		public CoinShopItemData GetCoinShopItemData(string productId) {

			foreach(KeyValuePair<int, CoinShopItemData> item in coinshopData) {
				if (item.Value.productID.Equals(productId)) {
					return item.Value;
				}
			}

			return null;
		}

		public List<CoinShopItemData> GetAllShopItems() {

			List<CoinShopItemData> items = new List<CoinShopItemData>();

			foreach (KeyValuePair<int, CoinShopItemData> item in coinshopData) {
				items.Add(item.Value);	
			}

			// Sorts by ID because dictionary enumeration order is not something to rely on.
			return items.OrderBy (x => x.ID).ToList();
		}
	}
}
