/*
 * Keeps the in-game HUD in step with play. Open looks up the shared gameplay view, gives it the
 * level's enemy count and shows it, then caches the data of the enemy assigned to the current
 * level. EnemyKilled and EnemyHit add to the shared score, push slider, boss or completion changes
 * to the view, and end with a score refresh. Open must run before either of them, because both use
 * the view reference that Open sets.
 */
using UnityEngine;
using Drasavo.MrGun.Data;
using Drasavo.MrGun.UI;

namespace Drasavo.MrGun.Game
{
    public class GamePlayController 
    {
        GamePlayViewController gamePlayViewController;

        private int enemiesAtLevel = 0;

        private EnemyData enemyData;

        public GamePlayController()
        {
        }

        public void Open()
        {
            gamePlayViewController = GameViewController.Instance.viewController.gamePlayViewController;
            // The count is stored both here and on the view. The view's Open reads it when
            // SetActive on the next line triggers OnEnable, so this assignment has to come first.
            gamePlayViewController.enemiesAtLevel = enemiesAtLevel = GameController.SharedInstance.gameMetadata.GetEnemyCountAtLevel(GameState.SharedInstance.Level);
            gamePlayViewController.gameObject.SetActive(true);
            enemyData =  GameController.SharedInstance.gameMetadata.GetEnemyData(GameController.SharedInstance.gameMetadata.GetEnemyIdAtLevel(GameState.SharedInstance.Level));
        }

        public void CloseView()
        {
            gamePlayViewController.gameObject.SetActive(false);
        }

        public void EnemyKilled()
        {
            // While the kill count is below the level's count, each kill adds 5 and moves the
            // level slider. After that the spawner's current data decides: ID 0 adds 10 and opens
            // the boss bar sized to the cached enemy's hit points, and any other ID adds 15 and
            // shows level completion.
            if (GameState.SharedInstance.enemyKilledCount < enemiesAtLevel)
            {
                GameState.SharedInstance.Score += 5;
                gamePlayViewController.UpdateLevelSliderValue(GameState.SharedInstance.enemyKilledCount);
            }
            else
            {
                if (GameViewController.Instance.enemySpawner.data.ID == 0)
                {
                    GameState.SharedInstance.Score += 10;
                    gamePlayViewController.ShowBossView(enemyData.HitPoints);
                }
                else
                {
                    GameState.SharedInstance.Score += 15;
                    gamePlayViewController.LevelCompleted();
                }
                
            }
            gamePlayViewController.UpdateScore();
        }

        public void EnemyHit(float remainingHitPoints)
        {
            gamePlayViewController.UpdateBossHealthSliderValue(remainingHitPoints);
            GameState.SharedInstance.Score += 10;
            // At zero or below the boss UI is hidden again; this hit has already added its 10
            // points.
            if (remainingHitPoints <= 0)
            {
                gamePlayViewController.CloseUI();
            }
            gamePlayViewController.UpdateScore();
        }


    }
}
