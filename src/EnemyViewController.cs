/*
 * Drives one enemy through entry, fighting and death on top of PhysicsObject's UpdatePlayer loop.
 * Start picks a jump-in or a walk toward stoppingPos. UpdateMovement sets targetVelocity until the
 * stop is reached, then StopMoving raises reachedCallback. The enemy fires once whenever the
 * shared game play state is k_fireEnemy. Hits from this body and from the head collider go to
 * DeductDamage. At zero hit points a soldier dies, while a boss works through removals counted in
 * GameState's BossGadgetRemovedCount. Spine animation completion swaps each removed gadget's slot
 * for a placeholder sprite.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity.Modules;
using Drasavo.MrGun.Animation;
using Drasavo.MrGun.Data;
using Drasavo.MrGun.Game;
using Drasavo.MrGun.Utils;
using UnityEngine;
using Utility = Drasavo.MrGun.Utils.Utility;

public class EnemyViewController : PhysicsObject
{   
    public EnemyBulletController bulletController;
    public PlayerAnimationController animController;
    public SpriteAttacher spriteAttacher;
    /// <summary>
    /// Once set, Move, DeductDamage and bullet triggers are ignored for the remaining second before
    /// destruction.
    /// </summary>
    bool dying= false;
    [HideInInspector]
    public GunData gunData; 
    [HideInInspector]
    public EnemyData enemyData;
    [HideInInspector]
    public EnemyEntryType entry;
    [HideInInspector]
    public Vector3 stoppingPos;

    public Transform bulletSpawnTransform; 
    public bool facingRight;
    public Transform PlayerTransform;

    /// <summary>
    /// Delay in seconds between starting the Shoot animation and spawning the bullet.
    /// </summary>
    private float WaitBeforeFire = 0.1f;
    
    private bool isMoveing;
    private bool isJumping;
    
    public Action reachedCallback;

    private float maxSpeed = 20f;
    /// <summary>
    /// Upward velocity applied when a grounded enemy touches a stepTrigger.
    /// </summary>
    private float jumpTakeOffSpeed = 7.2f;
    private Vector2 jumpInSpeed;
    private float playerHeight;
    
    void Awake()
    {
        RemoveAllGadgets();
    }
    
    /// <summary>
    /// The cases are cumulative. A count of n hides the first n gadgets in the order Knee1, Knee2,
    /// Elbow, Helmet, Kevlar. Counts 5 to 10 hide all five; 0 and any other count hide none. This
    /// keeps a newly spawned boss in step with removals already counted.
    /// </summary>
    private void RemoveAllGadgets()
    {
     
        switch (GameState.SharedInstance.BossGadgetRemovedCount)
        {
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
                RemoveGadget("Kevlar");
                RemoveGadget("Helmet");
                RemoveGadget("Elbow");
                RemoveGadget("Knee2");
                RemoveGadget("Knee1");
                break;
            case 4:
                RemoveGadget("Helmet");
                RemoveGadget("Elbow");
                RemoveGadget("Knee2");
                RemoveGadget("Knee1");
                break;
            case 3:
                RemoveGadget("Elbow");
                RemoveGadget("Knee2");
                RemoveGadget("Knee1");
                break;
            case 2:
                RemoveGadget("Knee2");
                RemoveGadget("Knee1");
                break;
            case 1:
                RemoveGadget("Knee1");
                break;
            default:
                break;
        }
    }

    
    /// <summary>
    /// Adds a new SpriteAttacher on every call and attaches the placeholder sprite to the named
    /// Spine slot, covering that gadget.
    /// </summary>
    private void RemoveGadget(string name)
    {
        var spriteAttacher = gameObject.AddComponent<SpriteAttacher>();
        spriteAttacher.slot = name;
        spriteAttacher.sprite = GameViewController.Instance.viewController.iconsRef.heroGadgetPlacholdeHolder;
        spriteAttacher.Attach();
    }

    // Use this for initialization
    void Start ()
    {
        // The handler is removed again in OnDestroy.
        animController.heroAnim.state.Complete += AnimationComplete;
        playerHeight = this.GetComponent<BoxCollider2D>().size.y;

        // Disables the step collider of the current platform while this enemy enters.
        EventController.Instance().enableStepColliderEvent.Invoke(GameState.SharedInstance.platformIndex, false);
        
        // Bosses always jump in. Soldiers jump when a float in [0, 10) is below 3, a 30% chance,
        // and otherwise walk.
        if (enemyData.ID > 0)
        {
            Jump();
        }else
        {
            float chance = UnityEngine.Random.Range(0f, 10f);
            if (chance < 3)
            {
                Jump();
            }
            else
            {
                Move();
            }        
        }
        
        

        if (enemyData.ID > 0)
        {
            SoundController.Instance.PlayBGMusicBoss();
        }
    }

    /// <summary>
    /// A zero delay moves in the same frame. Otherwise Move is invoked by name, so renaming Move
    /// would break this call.
    /// </summary>
    public void MoveWithDelay(float delay)
    {
        if (delay == 0f)
        {
            Move();
        }
        else
        {
            Invoke("Move", delay);
        }
    }
    
    public void Move()
    {
        if(dying == true)
        {
            return;
        }        

        // Re-covers the gadgets to match the current count before walking.
        RemoveAllGadgets();

        stoppingPos.x =
            GameViewController.Instance.levelGenerator.GetPlatformStoppingPosition(GameState.SharedInstance.platformIndex + 1);
        
        int count = GameController.SharedInstance.gameMetadata.GetEnemyCountAtLevel(GameState.SharedInstance.Level);
        // When the killed count reaches the level's enemy count plus one, the stop is placed
        // off-screen in the facing direction. With 5 enemies, the sixth kill makes this enemy walk
        // out of view.
        if (GameState.SharedInstance.enemyKilledCount == count + 1)
        {
            float direction = facingRight ? 1 : -1;
            stoppingPos.x = direction * (Screen.width / 200f + 1f);
        }

        animController.SetAnimState("Walk Start");
        isMoveing = true;
    }

    private void Jump()
    {
        float direction = facingRight ? 1 : -1;
        // Horizontal speed is the remaining distance plus 2, signed by facing; vertical speed is
        // that distance plus 5. From x 6.4 facing left toward a stop at 1, this gives (-7.4,
        // 10.4).
        jumpInSpeed = new Vector2((Mathf.Abs(stoppingPos.x - transform.position.x)+2f ) * direction,  Mathf.Abs(transform.position.x - stoppingPos.x) + 5f );
        isJumping = true;
    }

    private void AimAndFire()
    {
        // The state is switched to k_EnemyFired before shooting, so the next update does not fire
        // again.
        if (GameState.SharedInstance.gamePlayState == GamePlayState.k_fireEnemy)
        {
            GameState.SharedInstance.setGamePlayState(GamePlayState.k_EnemyFired);
            Shoot();
        }
    }

    protected override void UpdatePlayer()
    {
        if (isJumping && grounded)
        {
            // A jump ends only once the enemy is grounded inside the visible band |x| <
            // Screen.width / 200; it then walks to stoppingPos.
            if (Mathf.Abs(transform.position.x) < (Screen.width / 200f))
            {
                SoundController.Instance.PlayJumpSound();
                isJumping = false;
                Move();
            }
        }

        AimAndFire();
        UpdateMovement();
        playerGrounded();
    }
    
    private void UpdateMovement()
    {
        Vector2 move = Vector2.zero;
        if (isMoveing)
        {
            animController.SetAnimState("Walk Start");
            
            if (facingRight)
            {
                if (transform.position.x < stoppingPos.x)
                {
                    // The step is maxSpeed / 5 = 4, so the clamp to ±20 leaves it unchanged.
                    move.x += maxSpeed/5;
                    move.x = move.x > maxSpeed ? maxSpeed : move.x;
                }
                else
                {
                    // An enemy stopping on the right side of the screen turns around to face left,
                    // toward the centre.
                    if (stoppingPos.x > 0)
                    {
                        facingRight = false;
                        transform.localScale = Constants.playerScaleLeft;
                    }
                    
                    StopMoving();
                    // Step colliders of the next platform are disabled once the enemy has arrived.
                    EventController.Instance().enableStepColliderEvent.Invoke(GameState.SharedInstance.platformIndex + 1, false);
                    EventController.Instance().enableBaseStepColliderEvent.Invoke(GameState.SharedInstance.platformIndex + 1, false);
                }
            }
            else
            {
                if (transform.position.x > stoppingPos.x)
                {
                    move.x -= maxSpeed/5;
                    move.x = move.x < -1f * maxSpeed ? -1f * maxSpeed : move.x;
                }
                else
                {
                    // Mirror of the right-side case: stopping left of centre turns the enemy to
                    // face right.
                    if (stoppingPos.x < 0)
                    {
                        facingRight = true;
                        transform.localScale = Constants.playerScaleRight;
                    }
                   StopMoving();
                    EventController.Instance().enableStepColliderEvent.Invoke(GameState.SharedInstance.platformIndex + 1, false);
                    EventController.Instance().enableBaseStepColliderEvent.Invoke(GameState.SharedInstance.platformIndex + 1, false);
                }
            }
            
            targetVelocity = move;
        }else if (isJumping)
        {
            targetVelocity = jumpInSpeed;
            // While still off-screen, vertical velocity is held at jumpInSpeed.y, so the enemy
            // keeps rising until it crosses into view.
            if (Mathf.Abs(transform.position.x) > (Screen.width / 200f))
            {
                velocity.y = jumpInSpeed.y;
            }
        }
        
        
    }

    /// <summary>
    /// reachedCallback runs on every arrival, including the walk-out after the last kill.
    /// </summary>
    private void StopMoving()
    {
        isMoveing = false;
        animController.SetAnimState("Idle");
        if (reachedCallback != null)
            reachedCallback();
    }

    public void Shoot()
    {
        animController.SetAnimState("Shoot");
        StartCoroutine(FireBullet());
    }

    public IEnumerator FireBullet()
    {
        yield return new WaitForSeconds(WaitBeforeFire); 
        bulletController.SpawnBullet(1);
    }
    
    /// <summary>
    /// Read by EnemyBulletController.FireBullets to mirror its fixed firing angle.
    /// </summary>
    public int GetPlayerDirection()
    {
        return facingRight ? 1 : -1;
    }
    
    public void DeductDamage(float damage, Vector3 bulletPosition, bool headShot = false)
    {
        
        if (dying == true)
        {
            return;
        }

        // Hits land only while the Idle animation plays, so bullets arriving during Hit, gadget or
        // Shoot animations do nothing.
        if(animController.animstate != "Idle")
        {
            return;
        }

        SoundController.Instance.BulletSplashSound();

        // Hit points are never restored here. After a boss reaches zero, every later hit that
        // lands goes straight to removeGadgetOrKill.
        enemyData.HitPoints = enemyData.HitPoints - damage;

        

        if (animController.animstate == "Idle")
        {
            SoundController.Instance.PlayDeathSound();

            // The hit particle is placed 0.2 units above the bullet's position.
            GameViewController.Instance.PlayBulletParticle(
            bulletPosition + Vector3.up * 0.2f
            );
        }

        if (enemyData.ID != 0)
        {
            // Only bosses report their remaining hit points to the game play controller.
            GameController.SharedInstance.gamePlayController.EnemyHit(enemyData.HitPoints);
        }
        
        if(headShot)
            GameViewController.Instance.viewController.HeadShotUI();

        if (enemyData.HitPoints <= 0 )
        {
            if (headShot)
            {
                // The integer form of Random.Range excludes 5, so a killing headshot animates 1 to
                // 4 coins.
                GameViewController.Instance.viewController.coinCollectorView.animateCoins(UnityEngine.Random.Range(1, 5), 
                    this.transform.position);
            }
            removeGadgetOrKill();
            GameViewController.Instance.heroFiringStatus = FiringStatus.k_killedEnemy;
        }
        else
        {

            animController.SetAnimState("Hit");
            GameViewController.Instance.heroFiringStatus = FiringStatus.k_hitEnemy;
        }
    }
    
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.transform.tag == "bullet" && dying == false)
        {
            other.GetComponent<BoxCollider2D>().enabled = false;
            other.gameObject.SetActive(false);

            var damage = other.GetComponent<BulletViewController>().damage;
            DeductDamage(damage, other.transform.position);
        }else if (grounded && other.transform.tag == "stepTrigger")
        {
            SoundController.Instance.StopRunningSound();
            SoundController.Instance.PlayJumpSound();
            velocity.y = jumpTakeOffSpeed;
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (grounded && other.transform.tag == "stepTrigger")
        {
            velocity.y = jumpTakeOffSpeed;
        }
    }

    private void playerGrounded()
    {
        
    }

    void removeGadgetOrKill()
    {
        // Soldiers die at once and are destroyed after one second, leaving time for the Dead
        // animation.
        if (enemyData.ID == 0)//soldier
        {
            dying = true;
            animController.SetAnimState("Dead");
            Destroy(this.gameObject, 1f);
        }
        else if (GameState.SharedInstance.BossGadgetRemovedCount < 5)
        {
            // Counts 0 to 4 each start one gadget's removal animation, and AnimationComplete later
            // hides that gadget.
            switch (GameState.SharedInstance.BossGadgetRemovedCount)
            {
                case 0:
                    animController.SetAnimState("Knee1");
                    break;
                case 1:
                    animController.SetAnimState("Knee2");
                    break;
                case 2:
                    animController.SetAnimState("Elbow pad");
                    break;
                case 3:
                    animController.SetAnimState("Helmet");
                    break;
                case 4:
                    animController.SetAnimState("Kevlar");
                    break;
                default:
                    animController.SetAnimState("Kevlar");
                    break;
            }

            GameState.SharedInstance.BossGadgetRemovedCount++;
            Debug.Log("BossGadgetRemovedCount" + GameState.SharedInstance.BossGadgetRemovedCount);
            SoundController.Instance.PlayItemDropSound();
        }

        else if (GameState.SharedInstance.BossGadgetRemovedCount < 9)//shield removal
        {
            GameState.SharedInstance.BossGadgetRemovedCount++;
            animController.SetAnimState("Hit");
            Debug.Log("BossGadgetRemovedCount" + GameState.SharedInstance.BossGadgetRemovedCount);
        }
        else if (GameState.SharedInstance.BossGadgetRemovedCount >= 9)//last removal
        {
            dying = true;
            // The count is reset so the next boss starts with all gadgets.
            GameState.SharedInstance.BossGadgetRemovedCount = 0;
            animController.SetAnimState("Dead");
            Destroy(this.gameObject, 1f);
            Debug.Log("DYING");
        }
        
        
    }
    

    /// <summary>
    /// Maps a finished removal animation to its slot, where "Elbow pad" hides the "Elbow" slot. Hit
    /// and any other animation names change nothing.
    /// </summary>
    public void AnimationComplete(Spine.TrackEntry entry)
    {
        switch (entry.animation.Name)
        {
            case "Knee1":
                RemoveGadget("Knee1");
                
                break;
            case "Knee2":
                RemoveGadget("Knee2");
                break;
            case "Elbow pad":
                RemoveGadget("Elbow");
                break;
            case "Helmet":
                RemoveGadget("Helmet");
                break; 
            case "Kevlar":
                RemoveGadget("Kevlar");
                break;
            case "Hit":
                break;
            
        }
        
    }
    
    /// <summary>
    /// Unsubscribes so the animation state does not keep calling this handler after the object is
    /// destroyed.
    /// </summary>
    private void OnDestroy()
    {
        animController.heroAnim.state.Complete -= AnimationComplete;
    }
}
