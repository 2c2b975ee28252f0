/*
 * Runs one level in the game scene, tying hero, enemies, level, bullets, ads and views together
 * through counters shared in GameState.SharedInstance. Start reads the play state the previous
 * scene left to choose the first view, builds the level, spawns and wires the hero, then spawns
 * the first enemy. Once the hero and the first enemy have arrived the hero aims, and
 * HeroFiringCompleted turns each shot into a platform advance, a kill or the enemy's turn. A won
 * level waits four seconds, raises the level and reloads the scene, so Start runs again. A lost
 * level waits two seconds before the revive or game over view.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Drasavo.MrGun.Game;
using Drasavo.MrGun.Utils;
using Drasavo.MrGun.UI;
using Drasavo.MrGun.Database;
using UnityEngine.SceneManagement;

public class GameViewController : MonoBehaviour
{
	/// <summary>
	/// Unity makes a destroyed object compare equal to null, so after a scene reload the getter
	/// finds the new controller instead of the old one.
	/// </summary>
	private static GameViewController instance = null;
    public ParticleSystem bulletParticle;

    public Image bg;
    public PlayerController player;
    public LevelGenerator levelGenerator;
    public EnemySpawner enemySpawner;
    public HeroSpawner heroSpawner;
    public BulletController bulletController;

    /// <summary>
    /// Not assigned here; HeroFiringCompleted reads it to learn what the hero's last shot did.
    /// </summary>
    public FiringStatus heroFiringStatus;

    public Text level;
    private bool heroReached;
    private bool enemyReached;
    
    public ViewController viewController;
    
    public static GameViewController Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<GameViewController>();
            return instance;
        }
    }

    // Use this for initialization
    void Start()
    {
        LoadBackground();
        GameState.SharedInstance.platformIndex = 0;

        SoundController.Instance.PlayBGMusic();
        level.text = "" + GameState.SharedInstance.Level;
        // Reset on every load so each level counts kills from zero; Score and session kills are
        // reset only in the branches below.
        GameState.SharedInstance.enemyKilledCount = 0;
        
        // After k_levelFailed, the score, session kills and revive offer start over and the menu
        // opens. After k_levelCompleted, play goes straight to the gameplay view with the score
        // kept. Any other state opens the menu.
        if (GameState.SharedInstance.getGamePlayState() == GamePlayState.k_levelFailed)
        {
            GameState.SharedInstance.Score = 0;
            GameState.SharedInstance.enemyKilledThisSession = 0;
            CheckForForceAds();
            GameState.SharedInstance.reviveShown = false;
            viewController.OpenView(Views.MainMenu);
        }
        else if (GameState.SharedInstance.getGamePlayState() == GamePlayState.k_levelCompleted)
        {
            CheckForForceAds();
            viewController.OpenView(Views.GamePlay);
        }
        else if (GameState.SharedInstance.getGamePlayState() != GamePlayState.k_levelCompleted)
        {
            GameState.SharedInstance.Score = 0;
            GameState.SharedInstance.enemyKilledCount = 0;
            viewController.OpenView(Views.MainMenu);
        }
        
        GameState.SharedInstance.setGamePlayState(GamePlayState.k_createLevel);
        

        levelGenerator.LoadLevel();

        player = heroSpawner.SpawnHero();
        player.LoadPlayer(PlayerReachedTarget);
        bulletController.player = player;
        bulletController.Create();
        player.bulletController = bulletController;
        StartPlay();

        bool reviewIsDone = DatabaseManager.GetBool("AppRatingDone",false);
        int count = DatabaseManager.GetInt("AppRatingLaterCount",1);
        // The prompt shows when the level equals the stored Later count times 5: with no Later
        // presses the count defaults to 1, giving level 5, and after one it is 2, giving level 10.
        // Once rated it never shows.
        int ratingLevel = count*5;
        if (!reviewIsDone && GameState.SharedInstance.Level == ratingLevel)
        {
            viewController.OpenView(Views.AppRating);
        }
        ShowBannerAd();

        Debug.Log("Level Loaded are " + GameController.SharedInstance.gameMetadata.GetLevelCount());

    }

    // A tap on the game screen fires while the hero aims; FireBullets ignores it otherwise.
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
            player.FireBullets();
    }

    //shows banner if banner is loaded else waites for banner to load
    public void ShowBannerAd()
    {
        Instance.StartCoroutine(WaitAndShowBanner());
      
    }

    /// <summary>
    /// Each attempt waits 20 seconds. If the banner is still not showing, another attempt starts,
    /// so retries come every 20 seconds until it shows, ads are off, or the scene unloads and the
    /// coroutine stops with this object.
    /// </summary>
    IEnumerator WaitAndShowBanner()
    {
        yield return new WaitForSeconds(20);
        if (Configs.ShowBanner && !GameState.SharedInstance.RemoveAd)
        {
            Debug.Log("Trying to show Banner Ads..."+PaisaPlugin.Instance.IsLoad());
            PaisaPlugin.Instance.ShowBanner();
            if (!PaisaPlugin.Instance.IsBannerShown())
                ShowBannerAd();
            else
                Debug.Log(" shown Banner Ads..." + PaisaPlugin.Instance.IsBannerShown());
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Debug.LogError("Paused");
            GameController.SharedInstance.localNotificationController.CreateNotifications();

        }
        else
        {
            Debug.LogError("Resumed");
        }
    }

    /// <summary>
    /// Counts every level end; an interstitial shows only when ads are not removed, the count
    /// exceeds Configs.ForceAdsDeathCount and one is loaded. Only showing an ad resets the count:
    /// with a limit of 2, the third end shows one if loaded, else the next end that has one.
    /// </summary>
    public void CheckForForceAds()
    {
        GameState.SharedInstance.levelCompleteOrFailed++;
        if (!GameState.SharedInstance.RemoveAd &&
            GameState.SharedInstance.levelCompleteOrFailed > Configs.ForceAdsDeathCount && PaisaPlugin.Instance.IsInterstitialLoaded())
        {
            GameState.SharedInstance.levelCompleteOrFailed = 0;
            PaisaPlugin.Instance.ShowInterstitial();
        }
    }

    public void StartPlay()
    {
        spawnEnemy(EnemyReachedTarget);
    }

    public void AimPlayerIfReached()
    {
        if (heroReached && enemyReached && GameState.SharedInstance.platformIndex == 0)
        {
            AimPlayer();
        }
    }

    public void AimPlayer()
    {
        player.SetHeroState(GamePlayState.k_aimHero);
    }

    /// <summary>
    /// A hit without a kill moves both on a platform, a kill goes to EnemyKilled, and anything else
    /// gives the enemy its turn. Platforms update after the index has been raised.
    /// </summary>
    public void HeroFiringCompleted()
    {
        if (heroFiringStatus == FiringStatus.k_hitEnemy)
        {
            PlatformCompleted();
        }
        else if (heroFiringStatus == FiringStatus.k_killedEnemy)
        {
            EnemyKilled();
            
        }
        else
        {
            GameState.SharedInstance.setGamePlayState(GamePlayState.k_fireEnemy);
        }
        levelGenerator.UpdatePlatforms(GameState.SharedInstance.platformIndex);
    }

    void PlatformCompleted()
    {
        GameState.SharedInstance.platformIndex = GameState.SharedInstance.platformIndex + 1;
        player.MoveHeroWithDelay(0.25f);
        enemySpawner.MoveEnemyWithDelay(0.25f);
    }

    void EnemyKilled()
    {
        GameState.SharedInstance.platformIndex = GameState.SharedInstance.platformIndex + 1;
        GameState.SharedInstance.enemyKilledCount = GameState.SharedInstance.enemyKilledCount + 1;
        GameState.SharedInstance.enemyKilledThisSession = GameState.SharedInstance.enemyKilledThisSession + 1;
        int currentLevel = GameState.SharedInstance.Level;
        int enemiesNeedToKill = GameController.SharedInstance.gameMetadata.GetEnemyCountAtLevel(currentLevel); 
        GameController.SharedInstance.gamePlayController.EnemyKilled();

        // A level holds one enemy more than its count: with a count of 3, the first three kills
        // spawn another enemy and the fourth, making the count 4, completes the level. Analytics
        // gets the level before it is raised.
        if (GameState.SharedInstance.enemyKilledCount == enemiesNeedToKill + 1)
        {
            player.MoveHeroWithDelay(0.5f,true);
            enemySpawner.MoveEnemyWithDelay(0.5f);
            
            AnalyticsController.SendLevelCompleted(currentLevel);
            LevelCompleted();
        }
        else
        {
            spawnEnemy();
            player.MoveHeroWithDelay(0.25f);
        }
       
    }

    /// <summary>
    /// Enemy id 0 is used until the level's count has been killed, then the level's own enemy id,
    /// so with a count of 3 the fourth enemy is the level's. Only StartPlay passes a callback, so
    /// just the first enemy reports arrival.
    /// </summary>
    private void spawnEnemy(System.Action reachedCallback = null)
    {
        int currentLevel = GameState.SharedInstance.Level;
        int enemiesNeedToKill = GameController.SharedInstance.gameMetadata.GetEnemyCountAtLevel(currentLevel);
        int enemyId = 0;
        if (GameState.SharedInstance.enemyKilledCount >= enemiesNeedToKill)
        {
            enemyId = GameController.SharedInstance.gameMetadata.GetEnemyIdAtLevel(currentLevel);
        }
        var enemyData = GameController.SharedInstance.gameMetadata.GetEnemyData(enemyId);
        enemySpawner.SpawnEnemy(enemyData, reachedCallback);
    }

    public void LevelCompleted()
    {
        SoundController.Instance.PlayLevelCompleted(1f);
        // Invoke looks the method up by name, so renaming LevelCompletedWithDelay breaks
        // completion without a compile error.
        Invoke("LevelCompletedWithDelay",4f);
    }

    private void LevelCompletedWithDelay()
    {
        // Set before the reload so the new Start sees k_levelCompleted and opens gameplay on the
        // next level.
        GameState.SharedInstance.Level = GameState.SharedInstance.Level + 1;
        GameState.SharedInstance.platformIndex = 0;
        GameState.SharedInstance.setGamePlayState(GamePlayState.k_levelCompleted);
        SceneManager.LoadScene("GameScene");
    }

    public void GameOver()
    {
        Invoke("GameOverWithDelay", 2f);
        SoundController.Instance.PlayLevelFailed(1f);
    }

    private void GameOverWithDelay()
    {
        // Revive is offered at most once per session, since Start clears reviveShown only after
        // k_levelFailed, and only once session kills reach Configs.KillsToShowRevive.
        if (
            GameState.SharedInstance.enemyKilledThisSession >= Configs.KillsToShowRevive && !GameState.SharedInstance.reviveShown
            )
        {
            GameState.SharedInstance.reviveShown = true;
            viewController.OpenView(Views.ReviveGame);
        }
        else
        {
            CheckForForceAds();
            viewController.OpenView(Views.GameOver);
        }
    }

    public void PlayerReachedTarget()
    {
        heroReached = true;
        
        // Whichever of hero and enemy arrives second starts the aim, and only on the first
        // platform with the gameplay view open.
        if (heroReached && enemyReached && GameState.SharedInstance.platformIndex == 0 && viewController.currentView == Views.GamePlay)
        {
            AimPlayer();
        }
    }
        
    public void EnemyReachedTarget()
    {
        enemyReached = true;
        
        if (heroReached && enemyReached && GameState.SharedInstance.platformIndex == 0 && viewController.currentView == Views.GamePlay)
        {
            AimPlayer();
        }
    }

    #region Customization

    public void UpdateHero(int id)
    {
        if (player.heroId != id)
        {
            // The old hero is deactivated first: Destroy takes effect at the end of the frame, and its
            // last update would stop the new hero's walk. The new one has to walk in, and the enemy
            // already standing there aims at it.
            player.gameObject.SetActive(false);
            // Cleared so that aiming waits for the new hero's own arrival through
            // PlayerReachedTarget.
            heroReached = false;
            PlayerController playerController = heroSpawner.SpawnHero();
            playerController.LoadPlayer(PlayerReachedTarget);
            bulletController.player = playerController;
            playerController.bulletController = bulletController;
            enemySpawner.EnemyBulletController.enemy.PlayerTransform = playerController.transform;
            Destroy(player.gameObject);
            player = playerController;
        }
    }

    public void UpdateGun(int id)
    {
        player.UpdateGun();
    }

    public void PlayBulletParticle(Vector3 position)
    {
        // A burst still playing is cleared, so each hit restarts the effect at its own position.
        if (bulletParticle.isPlaying)
            bulletParticle.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);

        bulletParticle.transform.position = position;
        bulletParticle.Play();
    }

    #endregion

    public void LoadBackground() {

        int enemyId = GameController.SharedInstance.gameMetadata.GetEnemyIdAtLevel(GameState.SharedInstance.Level);
        // Backgrounds cycle by the level's enemy id: with 5 sprites, id 1 gives index 0 and id 7
        // gives index 1.
        int spriteIndex = (enemyId - 1) % viewController.iconsRef.bg.Length;
        Sprite sprite = viewController.iconsRef.bg[spriteIndex];
        bg.sprite = sprite;
    }
}
