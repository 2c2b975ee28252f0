/*
 * Places one enemy per call on the next platform and wires it to the player, the shared bullet
 * controller and an optional arrival callback. The newest spawn is kept in enemyRefs, which
 * MoveEnemy and MoveEnemyWithDelay act on, so SpawnEnemy must run before either.
 */
using System;
using Drasavo.MrGun.Animation;
using Drasavo.MrGun.Game;
using Drasavo.MrGun.Utils;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public Drasavo.MrGun.Data.EnemyData data;
    public GameObject[] enemySoldiers;
    public GameObject[] Bosses;
    public Transform playerTransform;
    public EnemyBulletController EnemyBulletController;
    private EnemyViewController enemyRefs;

    void Start()
    {
    }

    public void SpawnEnemy(Drasavo.MrGun.Data.EnemyData enemyData, Action reachedCallback = null)
    {
        data = enemyData;
        
        GameObject enemyGameObject;
        // Even platform indices spawn from the right (direction 1), odd ones from the left. The
        // spawn x is direction * (Screen.width / 200 + 1), giving plus or minus 6.4 on a
        // 1080-pixel width, at the next platform's height.
        int direction = GameState.SharedInstance.platformIndex% 2 == 0 ? 1 : -1;
        float stoppingPos = GameViewController.Instance.levelGenerator.GetPlatformStoppingPosition(GameState.SharedInstance.platformIndex + 1);
        float platformHeight = GameViewController.Instance.levelGenerator.GetPlatormHeight(GameState.SharedInstance.platformIndex + 1);
        Vector3 finalPos = new Vector3(stoppingPos, platformHeight, 0f);
        Vector3 spawnPos = new Vector3(direction * (Screen.width / 200f + 1f), finalPos.y, finalPos.z);
        
        if (data.ID == 0)
        {
            enemyGameObject = Instantiate(enemySoldiers[UnityEngine.Random.Range(0, enemySoldiers.Length)], spawnPos, Quaternion.identity, transform);
        }
        else
        {
            // ID 0 picks a random soldier prefab. Boss IDs are clamped into 1..Bosses.Length, so
            // ID 3 with two bosses uses Bosses[1].
            int bossIndex = Mathf.Clamp(data.ID, 1, Bosses.Length);
            enemyGameObject = Instantiate(Bosses[bossIndex - 1], spawnPos, Quaternion.identity, transform);
        }
        
        // Multiplying the x scale by direction mirrors enemies entering from the left.
        enemyGameObject.transform.localScale = new Vector3(enemyGameObject.transform.localScale.x * direction, 
            enemyGameObject.transform.localScale.y,
            enemyGameObject.transform.localScale.z);
        
        enemyRefs =  enemyGameObject.GetComponent<EnemyViewController>();

        enemyRefs.enemyData =
            GameController.SharedInstance.gameMetadata.GetEnemyData(data.ID);
        enemyRefs.gunData = GameController.SharedInstance.gameMetadata.GetGunData(
            enemyRefs.enemyData.GunID);
        // The integer form of Random.Range excludes the upper bound, so the entry type is value 0
        // or 1.
        enemyRefs.entry = (EnemyEntryType)UnityEngine.Random.Range(0, 2);
        enemyRefs.stoppingPos = finalPos;
        
        enemyRefs.PlayerTransform = playerTransform;
        enemyRefs.bulletController = EnemyBulletController;
        // An enemy entering from the left faces right, toward the screen centre.
        enemyRefs.facingRight = direction == 1 ? false : true;
        enemyRefs.reachedCallback = reachedCallback;
        // This replaces the playerTransform assigned above with the game view's player transform.
        enemyRefs.PlayerTransform = GameViewController.Instance.player.transform;
        // The bullet controller is shared, so from now on it fires from this newest enemy's spawn
        // transform.
        EnemyBulletController.enemy = enemyRefs;
    }
    
    public void MoveEnemy()
    {
        enemyRefs.Move();
    }

    public void MoveEnemyWithDelay(float delay)
    {
        enemyRefs.MoveWithDelay(delay);
    }
}
