/*
 * Keeps one lazily created metadata store and one instance of each game, store and settings
 * controller. LoadGame resets the default game state, rebuilds every controller, then parses the
 * meta tables through MetaLoader, which adds each row to gameMetadata by way of SharedInstance.
 * Each LoadGame call replaces every field and adds another persistent "IAP" GameObject.
 */
using Drasavo.MrGun.Data;
using Drasavo.MrGun.DataLoader;
using Drasavo.MrGun.LocalNotifcations;
using UnityEngine;

namespace Drasavo.MrGun.Game
{
    public class GameController 
    {
        /// <summary>
        /// Empty until MetaLoader.LoadData adds parsed rows; null before LoadGame first runs.
        /// </summary>
        public GameMetadata gameMetadata;
        public GamePlayController gamePlayController;
        public MainMenuController mainMenuController;
        public ReviveGameController reviveGameController;
        public GameOverController gameOverController;
        public GunStoreController gunStoreController;
        public HerosStoreController herosStoreController;
        public ShopController shopController;
        public IAPController iapController;
        public SettingsController settingsController;
        public AppRatingController appRatingController;
        public LocalNotificationController localNotificationController;
        
        private static GameController sharedInstance;

        /// <summary>
        /// This is a plain C# singleton, not a MonoBehaviour. Destroy clears only the static
        /// reference.
        /// </summary>
        public static GameController SharedInstance
        {
            get
            {
                if (sharedInstance == null)
                {
                    sharedInstance = new GameController();
                }
                return sharedInstance;
            }
        }

        /// <summary>
        /// The next SharedInstance access builds a fresh controller with all fields null; the old
        /// instance's "IAP" GameObject stays alive.
        /// </summary>
        public void Destroy()
        {
            sharedInstance = null;
        }
        
        /// <summary>
        /// Controllers are created before metadata loading, because MetaLoader fills gameMetadata
        /// through SharedInstance. IAP needs a GameObject because it is a component.
        /// </summary>
        private bool loadGameData()
        {
            GameStateloader.LoadDefaultGameState();
            gameMetadata = new GameMetadata();
            gamePlayController = new GamePlayController();
            mainMenuController = new MainMenuController();
            reviveGameController = new ReviveGameController();
            gameOverController = new GameOverController();
            gunStoreController = new GunStoreController();
            herosStoreController = new HerosStoreController();
            // DontDestroyOnLoad keeps the purchase component alive across scene switches, unlike
            // the plain C# controllers around it.
            iapController=new GameObject("IAP").AddComponent<IAPController>();
            Object.DontDestroyOnLoad(iapController.gameObject);
            shopController = new ShopController();
            settingsController = new SettingsController();
            appRatingController = new AppRatingController();
            localNotificationController = new LocalNotificationController();
            
            // Returns false on empty or incomplete metadata, but a malformed bundled copy throws
            // instead of returning.
            return MetaLoader.LoadData(); 
        }

        public void LoadGame()
        {
            bool success = loadGameData();
            if (!success)      
                return;  
        }
    }
}
