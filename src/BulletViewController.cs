/*
 * Holds the per-bullet damage, trail and sprite that BulletController sets on each shot.
 */
using UnityEngine;

public class BulletViewController : MonoBehaviour
{
    public float damage;
    public TrailRenderer trail;
    public SpriteRenderer bulletSprite;
}
