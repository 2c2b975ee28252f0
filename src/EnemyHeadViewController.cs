/*
 * Handles bullets entering the head collider: the bullet's collider is disabled and the bullet
 * hidden, then double its damage goes to the enemy's DeductDamage as a headshot.
 */
using Drasavo.MrGun.Game;
using UnityEngine;

public class EnemyHeadViewController : MonoBehaviour
{
    public EnemyViewController enemyViewController;
    
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.transform.tag == "bullet")
        {
            other.GetComponent<BoxCollider2D>().enabled = false;
            other.gameObject.SetActive(false);

            var damage = other.GetComponent<BulletViewController>().damage;
            damage *= 2; // double damage cause headshot!

            enemyViewController.DeductDamage(damage, other.transform.position, true);
        }
    }
}
