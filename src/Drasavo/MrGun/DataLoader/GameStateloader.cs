/*
 * Fills GameState.SharedInstance with starting values from the Resources text file
 * Files/gameState, once for a new player. The file is read as comma-separated sections: a tag
 * line, one header row, data rows, and a row starting with [END]. Rows of the [INITIAL GAMESTATE]
 * section go to LoadInitialGameState; other sections are read past.
 */
using Drasavo.MrGun.Database;
using System.IO;
using Drasavo.MrGun.Game;
using Drasavo.MrGun.Utils;
using UnityEngine;

namespace Drasavo.MrGun.DataLoader
{
    public class GameStateloader
    {
        private static bool isNewPlayer=false;
        /// <summary>
        /// Each get reads the stored flag, which is true when nothing is stored, and each set
        /// stores it, so the static field only mirrors the last read or write.
        /// </summary>
        public static bool IsNewPlayer
        {
            get
            {
                isNewPlayer = DatabaseManager.GetBool("IsNewPlayer", true);
                return isNewPlayer;
            }
            set
            {
                DatabaseManager.SetBool("IsNewPlayer", value);
                isNewPlayer = value;
            }
        }

        public static void LoadDefaultGameState()
        {
            if (!IsNewPlayer)
                return;
            // Cleared before the file is read, so later calls return at once even if the asset is
            // missing.
            IsNewPlayer = false;
            GameState gameState = GameState.SharedInstance;
            TextAsset textAsset;
            textAsset = Resources.Load("Files/gameState") as TextAsset;

            if (textAsset == null)
                return;

            StringReader strReader = new StringReader(textAsset.text);

            if (strReader == null)
                return;

            string line;

            while ((line = strReader.ReadLine()) != null)
            {
                string[] elements = line.Split(',');

                string metaType = elements[0];

                bool isHeaderProcessed = false;
                while ((line = strReader.ReadLine()) != null)
                {
                    string[] columnElements = line.Split(',');

                    if (columnElements[0] == "[END]")
                        break;  //No more data

                    // The first row after each tag is the header and is skipped; the flag starts
                    // false again for every section.
                    if (!isHeaderProcessed)
                    {
                        isHeaderProcessed = true;
                        continue;
                    }

                    switch (metaType)
                    {
                        case "[INITIAL GAMESTATE]":
                            LoadInitialGameState(columnElements, gameState);
                            break;

                        default:
                            break;
                    }
                }
            }
            Resources.UnloadAsset(textAsset);
        }

        /// <summary>
        /// The first column picks the field and the third holds its value; the second is not read.
        /// A row with 4 first and 100 third sets Coins to 100; for 5, only a value of 1 turns
        /// RemoveAd on.
        /// </summary>
        public static void LoadInitialGameState(string[] elements, GameState gameState)
        {
            switch (elements[0].toInt())
            {
                case 1:
                    gameState.Level = elements[2].toInt();
                    break;
                case 2:
                    gameState.GunID = elements[2].toInt();
                    break;
                case 3:
                    gameState.HeroID = elements[2].toInt();
                    break;
                case 4:
                    gameState.Coins = elements[2].toInt();
                    break;
                case 5:
                    gameState.RemoveAd = (elements[2].toInt() == 1 ? true : false);
                    break;
                default:
                    break;

            }
        }
    }
}
