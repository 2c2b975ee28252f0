/*
 * Keeps a pool of bullet objects, fires the current gun's burst along the player's aim, and moves
 * fired bullets in straight lines until they leave the screen sideways or other code deactivates
 * them. Create fills the pool and must run before SpawnBullet. SpawnBullet reads the gun data and
 * starts FireBullets, which takes bullets from the pool and adds them to the fired list. Update
 * moves that list each frame and returns finished bullets to the pool. When the list empties, it
 * resets the aim and reports that the hero's firing is complete.
 */
using Drasavo.MrGun.Game;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletController : MonoBehaviour
{
    public Transform bulletContainer;
    public GameObject bulletPrefab;
    private List<GameObject> bulletCache;
    private List<GameObject> bulletFired;
    /// <summary>
    /// Number of bullets Create makes in advance; more are made on demand when the pool runs dry.
    /// </summary>
    private int cacheSize = 10;
    /// <summary>
    /// World units per second along each bullet's facing angle.
    /// </summary>
    private float bulletSpeed = 13;
    private Vector3 bulletInitialPos;
    public PlayerController player;
    private Drasavo.MrGun.Data.GunData gunData;

    public void Create()
    {
        bulletCache = new List<GameObject>();
        bulletFired = new List<GameObject>();
        bulletInitialPos = new Vector3(0, 0, 0);
        for (int i = 0; i < cacheSize; i++)
        {
            GameObject bullet = Instantiate(bulletPrefab);
            bullet.SetActive(false);
            bullet.transform.SetParent(bulletContainer);
            bulletCache.Add(bullet);
        }
    }

    public void SpawnBullet()
    {
        // The gun ID is wrapped by the number of gun icons, so ID 7 with 5 icons reads the data
        // for gun 2.
        gunData = GameController.SharedInstance.gameMetadata.GetGunData(GameState.SharedInstance.GunID % GameViewController.Instance.viewController.iconsRef.guns.Length);
        // Half a unit above the player, read once per shot, so every bullet of a burst starts
        // here.
        bulletInitialPos = player.transform.position + Vector3.up * 0.5f;
        SoundController.Instance.PlayGunFire(GameState.SharedInstance.GunID,1);
        StartCoroutine(FireBullets());
    }

    private IEnumerator FireBullets()
    {
        int bulletCount = gunData.NumberOfBullets;
        float angle = player.aimController.GetBulletAngle();
        int direction = player.GetPlayerDirection();
        // Facing left mirrors the aim across the vertical, so an aim of 30 degrees becomes 150.
        angle = direction == -1 ? (180 - angle) : angle;

        while (bulletCount > 0)
        {
            GameObject bullet = GetBulletFromCache();
            bullet.GetComponent<BoxCollider2D>().enabled = true;
            BulletViewController bulletViewController = bullet.GetComponent<BulletViewController>();
            bulletViewController.bulletSprite.sprite = GetBulletImage();
            bulletViewController.damage = gunData.Damage;
            bulletViewController.trail.enabled = true;
            bullet.transform.position = bulletInitialPos;
            bullet.transform.localEulerAngles = new Vector3(0, 0, angle);
            bulletFired.Add(bullet);
            bullet.SetActive(true);
            bulletCount--;
            // Pauses after each bullet, the last one included, because the count is decremented
            // before the wait.
            yield return new WaitForSeconds(gunData.FiringInterval);
            // Guns that rotate while firing re-read the still-sweeping aim, so later bullets of
            // the burst fan out.
            if (gunData.RotateWhileFiring)
            {
                angle = player.aimController.GetBulletAngle();
                direction = player.GetPlayerDirection();
                angle = direction == -1 ? (180 - angle) : angle;
            }
        }
    }

    private Sprite GetBulletImage()
    {
        return GameViewController.Instance.viewController.iconsRef.bullets[GameState.SharedInstance.GunID % GameViewController.Instance.viewController.iconsRef.bullets.Length];
    }

    /// <summary>
    /// Takes the oldest pooled bullet; when the pool is empty it makes a new inactive one, which is
    /// not parented to the container.
    /// </summary>
    private GameObject GetBulletFromCache()
    {
        GameObject bullet;
        if (bulletCache.Count > 0) {
            bullet = bulletCache[0];
            bulletCache.RemoveAt(0);
        } else {
            bullet = Instantiate(bulletPrefab);
            bullet.SetActive(false);
        }
        return bullet;
    }

    // Update is called once per frame
    private void Update()
    {
        for (int i = 0; i < bulletFired.Count; i++)
        {
            GameObject bullet = bulletFired[i];
            float angle = bullet.transform.localEulerAngles.z;
            float distance = bulletSpeed * Time.deltaTime;
            // Converts degrees to radians; at 90 degrees cos is 0 and sin is 1, so the bullet
            // moves straight up.
            float radian = Mathf.PI * angle / 180f;
            float x = Mathf.Cos(radian) * distance;
            float y = Mathf.Sin(radian) * distance;
            bullet.transform.position += new Vector3(x, y, 0);
            // On a 1080-pixel-wide screen, the limit is 1080 / 200 + 0.5 = 5.9 units either side
            // of x = 0.
            if (Mathf.Abs(bullet.transform.position.x) > Screen.width / 200f + 0.5f || !bullet.activeSelf)
            {
                bulletFired.RemoveAt(i);
                bullet.SetActive(false);
                bulletCache.Add(bullet);
                // Stepping back keeps the loop from skipping the element that RemoveAt shifted
                // into slot i.
                i--;
                // Runs as the last tracked bullet is removed.
                if (bulletFired.Count == 0)
                {
                    player.aimController.DisableRotation();
                    GameViewController.Instance.HeroFiringCompleted();
                }
            }
        }
    }
}
