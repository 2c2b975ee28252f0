/*
 * Pools enemy bullets and fires one aimed shot per call toward the player. Start pre-builds
 * inactive bullets under bulletContainer. GetBulletFromCache hands them out and creates more when
 * the pool runs dry. Fired bullets go into bulletFired, and Update returns them to the pool once
 * they pass a horizontal bound. The enemy field must point at the current shooter; EnemySpawner
 * sets it on each spawn.
 */
using System.Collections;
using System.Collections.Generic;
using Drasavo.MrGun.Animation;
using Drasavo.MrGun.DataLoader;
using Drasavo.MrGun.Game;
using Drasavo.MrGun.Utils;
using UnityEngine;

public class EnemyBulletController : MonoBehaviour
{
    public Transform bulletContainer;
    public GameObject bulletPrefab;
    
    public EnemyViewController enemy;

    private List<GameObject> bulletCache;
    private List<GameObject> bulletFired;
    private Vector3 bulletInitialPos;
    private int cacheSize = 10;

    public float bulletSpeed = 2f;

    // Use this for initialization
    void Start()
    {
        bulletCache = new List<GameObject>();
        bulletFired = new List<GameObject>();
        bulletInitialPos = new Vector3(0f, 0f, 0f);

        for (int i = 0; i < cacheSize; i++)
        {
            GameObject bullet = Instantiate(bulletPrefab);
            bullet.SetActive(false);
            bullet.transform.SetParent(bulletContainer);
            bulletCache.Add(bullet);
        }
    }

    /// <summary>
    /// Records the enemy's current spawn point, then fires one aimed bullet through Fire.
    /// </summary>
    public void SpawnBullet(int count)
    {
        bulletInitialPos = enemy.bulletSpawnTransform.position;
        
        Fire();
    }

    /// <summary>
    /// Fires count bullets 0.02 seconds apart at a fixed angle: 230 degrees, or 180 - 230 = -50
    /// when the enemy faces left.
    /// </summary>
    IEnumerator FireBullets(int count)
    {
        while (count > 0)
        {
            float angle = 230;
            int direction = enemy.GetPlayerDirection();
            angle = direction == -1 ? 180 - angle : angle;

            GameObject bullet = GetBulletFromCache();
            bullet.transform.position = bulletInitialPos;
            bullet.transform.localEulerAngles = new Vector3(0f, 0f, angle);
            bulletFired.Add(bullet);
            bullet.SetActive(true);

            count--;
            yield return new WaitForSeconds(0.02f);
        }
    }

    void Fire()
    {
        GameObject bullet = GetBulletFromCache();
        bullet.transform.position = enemy.bulletSpawnTransform.position;

        Vector3 direction = (enemy.PlayerTransform.position - bullet.transform.position)
                .normalized;

        Vector3 diff = enemy.PlayerTransform.position - bullet.transform.position;
        // The z rotation points the bullet's x axis at the player. A difference of (1, 1) gives an
        // Atan2 result of 45 degrees.
        float rot_z = Mathf.Atan2 (diff.y, diff.x) * Mathf.Rad2Deg;
        bullet.transform.rotation = Quaternion.AngleAxis (rot_z , Vector3.forward);

        // Tracking the bullet lets Update return it to the cache once it leaves the screen.
        bulletFired.Add(bullet);
        bullet.SetActive(true);

        SoundController.Instance.PlayGunFire(0);

        // A pooled bullet still has its last shot's velocity, so it is cleared before the same
        // force is added.
        bullet.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        bullet.GetComponent<Rigidbody2D>().AddForce(direction*bulletSpeed);

    }

    /// <summary>
    /// Takes from the front of the pool. A bullet created because the pool is empty starts inactive
    /// and joins the pool once Update recycles it.
    /// </summary>
    GameObject GetBulletFromCache()
    {
        GameObject bullet;
        if (bulletCache.Count > 0)
        {
            bullet = bulletCache[0];
            bulletCache.RemoveAt(0);
        }
        else
        {
            bullet = Instantiate(bulletPrefab);
            bullet.SetActive(false);
        }

        return bullet;
    }
    
    void Update()
    {
        for (int i = 0; i < bulletFired.Count; i++)
        {
            GameObject bullet = bulletFired[i];

            // A bullet is recycled when |x| exceeds Screen.width / 200 + 0.5, which is 5.9 units
            // on a 1080-pixel-wide screen. The index steps back after RemoveAt so the element
            // shifted into slot i is not skipped.
            if (Mathf.Abs(bullet.transform.position.x) > (Screen.width/200f) + 0.5f)
            {
                bulletFired.RemoveAt(i);
                bullet.SetActive(false);
                bulletCache.Add(bullet);
                i--;
            }
        }
    }
}
