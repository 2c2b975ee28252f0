/*
 * Parses game metadata tables from comma-separated text and hands each row to the game metadata
 * store. LoadData prefers the downloaded copy at GetPathForDownloadMeta and decrypts it with
 * CryptoString. It uses the bundled Resources asset when decryption throws or no downloaded file
 * exists. LoadDataUsingCSV walks the sections and sends their rows through AllMetaTables to the
 * per-table loaders. After a successful parse, ServerController is asked to download a fresh meta
 * file.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Globalization;
using UnityEngine;
using Drasavo.MrGun.Data;
using Drasavo.MrGun.Game;
using Drasavo.MrGun.Server;
using Drasavo.MrGun.Utils;
using ConfigurationLibrary;

namespace Drasavo.MrGun.DataLoader
{
    public class MetaLoader : MonoBehaviour
    {
        #region Global Retrival data functions
        /// <summary>
        /// Maps a section header's first cell to the loader for that table's rows. Its entry count,
        /// five, is also the number of known sections LoadDataUsingCSV must see for the load to
        /// succeed.
        /// </summary>
        private static Dictionary<string, Action<string[]>> AllMetaTables = new Dictionary<string, Action<string[]>>
        {
            {"[ENEMIES]",LoadEnemies},
            {"[LEVELS]",LoadLevels},
            {"[GUNS]",LoadGuns},
            {"[HEROS]",LoadHeros},
            {"[SHOP]",LoadCoinShop}
        };
        #endregion

        #region Methods
        /// <summary>
        /// Returns true after a full parse. If a downloaded file fails to parse, it is closed and
        /// deleted and false is returned, so the next call reads the bundled asset. If the bundled
        /// asset itself fails to parse, the exception is rethrown.
        /// </summary>
        public static bool LoadData(bool unitTest = false)
        {
            string contents = null;
            TextAsset resources = null;
            StreamReader sr = null;

            string fileDestination = GetPathForDownloadMeta();
            if (File.Exists(fileDestination))
            {
                sr = File.OpenText(fileDestination);
                contents = sr.ReadToEnd();
                // A decryption failure discards the downloaded text and falls back to the bundled
                // asset, but the file stays on disk.
                try
                {
                    contents = CryptoString.Decrypt(contents);
                }
                catch (Exception)
                {
                    contents = null;

                    resources = Resources.Load("Files/metaData") as TextAsset;
                    contents = resources.text;
                }
                // Literal backslash sequences become real newlines. The two-pair forms are
                // replaced first so that the lone \n replacement does not leave a stray \r behind.
                contents = contents.Replace("\\n\\r", "\n");
                contents = contents.Replace("\\r\\n", "\n");
                contents = contents.Replace("\\n", "\n");
                // Every double quote is stripped. Cells are later split on every comma, so quotes
                // could not guard commas anyway.
                contents = contents.Replace("\"", string.Empty); // NOT FOR WEB

                contents = string.Format("{0}", contents);
            }
            else
            {
                resources = Resources.Load("Files/metaData") as TextAsset;
                contents = resources.text;
            }

            // Empty or missing text ends the load with false before any parsing.
            if (string.IsNullOrEmpty(contents))
                return false;

            try
            {
                if (!LoadDataUsingCSV(contents))
                    throw new Exception("Invalid or incomplete file");
            }
            catch (Exception ex)
            {
                if (sr != null)
                    sr.Close();
                if (File.Exists(fileDestination))
                    File.Delete(fileDestination);
                else
                    throw ex;

                return false;
            }

            // On success only, the asset is unloaded and the reader closed; the catch block closes
            // the reader itself.
            if (resources != null)
                Resources.UnloadAsset(resources);

            if (sr != null)
                sr.Close();

            // If success then update......
            ServerController.SharedInstance.StartDownloadingMetaFile();

            return true;
        }

        /// <summary>
        /// Uses the temporary cache folder, or the persistent data folder when that path is empty,
        /// then appends /metaData.txt.
        /// </summary>
        public static string GetPathForDownloadMeta()
        {
            string fileName = "metaData.txt";
            string filePath = Application.temporaryCachePath;
            if (filePath.Equals(string.Empty))
                filePath = Application.persistentDataPath;

            return filePath + "/" + fileName;
        }

        /// <summary>
        /// Each outer pass takes a header line's first cell as the key. The inner loop skips the
        /// first row after the header and passes every further row to that key's loader until a row
        /// beginning with [END]. Sections with unknown keys are read and ignored. count rises
        /// whenever a known key differs from the previous one; four known sections give 4 != 5, so
        /// the result is false.
        /// </summary>
        private static bool LoadDataUsingCSV(string data)
        {
            int count = 0;
            string tableName = string.Empty;
            bool isFirstRow;
            
            var stringReader = new StringReader(data);
            if (stringReader == null)
                return false;

            
            string line;
            while ((line = stringReader.ReadLine()) != null)
            {
                string[] elements = line.Split(',');

                string key = elements[0];
                isFirstRow = false;
                
                while ((line = stringReader.ReadLine()) != null)
                {
                    string[] columnElements = line.Split(',');
                    if (columnElements[0] == "[END]")
                        break;

                    // isFirstRow is reset for every section, so exactly one row after each header
                    // is skipped.
                    if (!isFirstRow)
                    {
                        isFirstRow = true;
                        continue;
                    }

                    if (AllMetaTables.ContainsKey(key))
                    {
                        if (!string.Equals(tableName, key))
                        {
                            tableName = key;
                            count++;
                        }

                        AllMetaTables[key].Invoke(columnElements);
                    }
                }
            }

            stringReader.Close();
            
            return count == AllMetaTables.Count;
        }
        #endregion

        #region Dictionary of Data Retriving functions
        /// <summary>
        /// A malformed number makes Parse throw, and LoadData's catch turns that into a failed
        /// load. Float columns use the invariant culture, so a dot is always the decimal separator.
        /// </summary>
        public static void LoadEnemies(string[] elements)
        {
            EnemyData enemy = new EnemyData();
            enemy.ID = int.Parse(elements[0]);
            enemy.HitPoints = float.Parse(elements[1], CultureInfo.InvariantCulture);
            enemy.FireProbability = int.Parse(elements[2]);
            enemy.Speed = int.Parse(elements[3]);
            enemy.Reward = int.Parse(elements[4]);
            enemy.GunID = int.Parse(elements[5]);
            enemy.Name = elements[6];

            GameController.SharedInstance.gameMetadata.AddEnemyData(enemy);
        }

        public static void LoadLevels(string[] elements)
        {
            LevelData level = new LevelData();
            level.ID = int.Parse(elements[0]);
            level.EnemyID = int.Parse(elements[1]);
            level.EnemiesAtLevel = int.Parse(elements[2]);
            
            GameController.SharedInstance.gameMetadata.AddLevelData(level);
        }

        public static void LoadGuns(string[] elements)
        {
            GunData gun = new GunData();
            gun.ID = int.Parse(elements[0]);
            gun.Damage = float.Parse(elements[1], CultureInfo.InvariantCulture);
            gun.NumberOfBullets = int.Parse(elements[2]);
            gun.BulletSpeed = int.Parse(elements[3]);
            gun.Name = elements[4];
            gun.BulletSpawnPoint = elements[5].ToVector3();
            gun.LaserSize = float.Parse(elements[6], CultureInfo.InvariantCulture);
            gun.FiringInterval = float.Parse(elements[7], CultureInfo.InvariantCulture);
            // Any non-zero value at index 8 turns RotateWhileFiring on.
            gun.RotateWhileFiring = (int.Parse(elements[8]) == 0) ? false : true;
            gun.Description = elements[9];
            
            GameController.SharedInstance.gameMetadata.AddGunData(gun);
        }

        public static void LoadHeros(string[] elements)
        {
            HeroData hero = new HeroData();
            hero.ID = int.Parse(elements[0]);
            hero.HitPoints = int.Parse(elements[1]);
            hero.Speed = int.Parse(elements[2]);
            hero.Name = elements[3];
            hero.Description = elements[4];
            hero.goldPrice = int.Parse(elements[5]);

            GameController.SharedInstance.gameMetadata.AddHeroData(hero);
        }

        public static void LoadCoinShop(string[] elements)
        {
            var item = new CoinShopItemData();
            item.ID = int.Parse(elements[0]);
            item.name = elements[1];
            item.desc = elements[2];
            item.rewardAamount = int.Parse(elements[3]);
            // The integer at index 4 is cast to ShopItemType without checking that it names a
            // defined member.
            item.itemType = (ShopItemType)int.Parse(elements[4]);
            item.price = float.Parse(elements[5], CultureInfo.InvariantCulture);
            item.productID = elements[6];

            GameController.SharedInstance.gameMetadata.AddCoinShopItemData(item);
        }
        #endregion
    }
}
