/*
 * Drives the hero: placing him off-screen, walking him to the current platform's stopping point,
 * turning him to aim, firing, and reacting to triggers. Movement is a state machine shared through
 * GameState. MoveHero sets k_moveHero, and each physics update sets a target velocity for the
 * PhysicsObject base until the hero passes finalPosX. There SetHeroState switches to aiming or
 * idle and the reached callback runs. FireBullets only works while aiming, and a bullet hitting
 * the hero ends the game.
 */
using UnityEngine;
using Drasavo.MrGun.Game;
using Drasavo.MrGun.Utils;
using Drasavo.MrGun.Data;
using Spine.Unity;
using Spine.Unity.Modules;
using DG.Tweening;

public class PlayerController:PhysicsObject {

	public int heroId;

    /// <summary>
    /// When true, SetHeroState only plays Idle and leaves the game state unchanged.
    /// </summary>
    bool levelCompleted;

	public PlayerAnimationController animationController;

    public BulletController bulletController;

    public AimController aimController;

    public Transform splashSprite;

    /// <summary>
    /// Called on every arrival, not only the first. It is kept until LoadPlayer replaces it.
    /// </summary>
    System.Action reachedCallback;

	float maxSpeed = 18f;
	float jumpTakeOffSpeed = 7.2f;
    float finalPosX;

	public int direction = 1;//left =-1 right = 1

	/// <summary>
	/// Starts the hero left of the screen, facing right, at the current platform's height. On a
	/// 1080-pixel-wide screen, xPos is -(1080 / 200 + 1) = -6.4. MoveHero then replaces finalPosX
	/// with the platform's stopping position and starts the walk in.
	/// </summary>
	public void LoadPlayer(System.Action callback) {

        UpdateGun();

		animationController = gameObject.GetComponent<PlayerAnimationController>();

		float xPos = (((Screen.width)/200.0f)+1)*-1.0f;

		float yPos = GameViewController.Instance.levelGenerator.GetPlatormHeight(GameState.SharedInstance.platformIndex);

		transform.position = new Vector3(xPos,yPos ,-1);
		transform.localScale = Constants.playerScaleRight;

		animationController.SetAnimState("Idle");

		aimController.gameObject.SetActive(false);

		direction = 1;

        resetSplash();

        finalPosX = GameViewController.Instance.levelGenerator.GetPlatormHeight(GameState.SharedInstance.platformIndex);
        EventController.Instance().enableBaseStepColliderEvent.Invoke(GameState.SharedInstance.platformIndex,true);

        reachedCallback = callback;
        MoveHero();

	}

	public void UpdateGun() {

        // The gun id wraps around the sprite list, so GunID 7 with 5 sprites gives 2. The same
        // reduced id picks the gun data used for the laser position.
        int gunId = GameState.SharedInstance.GunID % GameViewController.Instance.viewController.iconsRef.guns.Length;
        Sprite gunSprite = GameViewController.Instance.viewController.iconsRef.guns[gunId];
        SpriteAttacher attacher = gameObject.GetComponent<SpriteAttacher>();
        attacher.sprite = gunSprite;
        attacher.Attach();
        attacher.Initialize(true);
        aimController.laser.gameObject.transform.localPosition = GameController.SharedInstance.gameMetadata.GetGunData(gunId).BulletSpawnPoint;
    }

    public void revivePlayer() {
		SetHeroState(GamePlayState.k_aimHero);
	}

	protected override void UpdatePlayer() {		
		updateMovement ();
		playerGrounded ();
	}

    /// <summary>
    /// Invoke finds MoveHero by name, so renaming that method breaks delayed moves. levelCompleted
    /// is set at once, even when the move itself is delayed.
    /// </summary>
    public void MoveHeroWithDelay(float delay ,bool lCompleted=false) {
        if(delay == 0) {
            MoveHero();
        }else {
            Invoke("MoveHero",delay);
        }
        levelCompleted = lCompleted;       
    }

	/// <summary>
	/// When enemyKilledCount equals the level's enemy count plus one, the target becomes the screen
	/// edge in the walking direction, and the hero walks off-screen. For example, going right on a
	/// 1080-pixel screen the target is 6.4.
	/// </summary>
	public void MoveHero() {

        finalPosX = GameViewController.Instance.levelGenerator.GetPlatformStoppingPosition(GameState.SharedInstance.platformIndex);

        int count = GameController.SharedInstance.gameMetadata.GetEnemyCountAtLevel(GameState.SharedInstance.Level);

        if (GameState.SharedInstance.enemyKilledCount ==count+1) {
            finalPosX = direction*((Screen.width / 200.0f) + 1);
        }

        GameState.SharedInstance.setGamePlayState(GamePlayState.k_moveHero);

        SoundController.Instance.PlayRunningSound(2);
    }

	/// <summary>
	/// Target velocity starts at zero on each call. While walking, x is 18 / 5 = 3.6 toward
	/// finalPosX, and in any other state it stays zero. On arrival, the main menu or platform 0
	/// leaves the hero idle. On a later platform he turns to aim back the way he came and its base
	/// step collider is enabled again.
	/// </summary>
	private void updateMovement() {

		Vector2 tempTargetVelocity = Vector2.zero;
		if (GameState.SharedInstance.getGamePlayState() == GamePlayState.k_moveHero) {

			animationController.SetAnimState ("Walk Start");

			if (direction == 1) {

                if (transform.position.x < finalPosX) {
					tempTargetVelocity.x += maxSpeed/5;

					tempTargetVelocity.x = (tempTargetVelocity.x > maxSpeed) ? maxSpeed : tempTargetVelocity.x;

				} else {

                    if ( GameViewController.Instance.viewController.currentView == Views.MainMenu) {
						SetHeroState (GamePlayState.k_idleHero);
                    } else if (GameState.SharedInstance.platformIndex==0) {
                        SetHeroState (GamePlayState.k_idleHero);
                    }else if (GameState.SharedInstance.platformIndex > 0) {
                        SetHeroState(GamePlayState.k_aimHero);
                        direction = -1;
                        transform.localScale = Constants.playerScaleLeft;
                        EventController.Instance().enableBaseStepColliderEvent.Invoke(GameState.SharedInstance.platformIndex,true);
                    }
					if(reachedCallback!=null) {
                        reachedCallback.Invoke();
                    }				
				}
            } else {

                if (transform.position.x >finalPosX) {
					tempTargetVelocity.x -= maxSpeed/5;

					tempTargetVelocity.x = (tempTargetVelocity.x < -1*maxSpeed) ? -1*maxSpeed : tempTargetVelocity.x;

				} else {

                    if ( GameViewController.Instance.viewController.currentView == Views.MainMenu) {
						SetHeroState (GamePlayState.k_idleHero);
                    } else if (GameState.SharedInstance.platformIndex==0) {
                        SetHeroState (GamePlayState.k_idleHero);
                    }else if (GameState.SharedInstance.platformIndex > 0) {
                        SetHeroState(GamePlayState.k_aimHero);
                        direction = 1;
                        transform.localScale = Constants.playerScaleRight;
                        EventController.Instance().enableBaseStepColliderEvent.Invoke(GameState.SharedInstance.platformIndex,true);
                    }
					if(reachedCallback!=null) {
                        reachedCallback.Invoke();
                    }	
				}
			}		
		}
		targetVelocity = tempTargetVelocity;
	}

    /// <summary>
    /// Only the aim and idle states are handled; any other state changes nothing. Both stop the
    /// running sound before switching.
    /// </summary>
    public void SetHeroState(GamePlayState state) {
        if (levelCompleted) {
            animationController.SetAnimState("Idle");
        } else if (state == GamePlayState.k_aimHero) {
            SoundController.Instance.StopRunningSound();
            GameState.SharedInstance.setGamePlayState(GamePlayState.k_aimHero);
            animationController.SetAnimState("Idle");
            aimController.Show();
        } else if (state == GamePlayState.k_idleHero) {
            SoundController.Instance.StopRunningSound();
            GameState.SharedInstance.setGamePlayState(GamePlayState.k_idleHero);
            animationController.SetAnimState("Idle");
            aimController.Hide();
        }
    }

    private void playerGrounded() {

	
	}

    public void FireBullets() {
        if (GameState.SharedInstance.getGamePlayState() == GamePlayState.k_aimHero) {
            GameViewController.Instance.heroFiringStatus = FiringStatus.k_fired;
            GameState.SharedInstance.setGamePlayState(GamePlayState.k_fireHero);
            aimController.Hide();
            animationController.SetAnimState("Shoot");
            bulletController.SpawnBullet();
            animateSplash();
        }
    }
    /// <summary>
    /// Touching a step trigger while grounded gives an upward velocity of 7.2 to hop the step. A
    /// bullet kills the hero and calls GameOver.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(grounded && other.transform.tag == "stepTrigger") {            
            velocity.y = jumpTakeOffSpeed;
        } else if(other.transform.tag == "bullet") {
            SoundController.Instance.StopRunningSound();
            SoundController.Instance.PlayDeathSound(1);
            animationController.SetAnimState("Dead");
            GameViewController.Instance.GameOver();
        }
        
    }

    /// <summary>
    /// Keeps hopping for as long as the hero stays inside a step trigger and lands again.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other) {
        if (grounded && other.transform.tag == "stepTrigger") {
            velocity.y = jumpTakeOffSpeed;
            SoundController.Instance.StopRunningSound();
            SoundController.Instance.PlayJumpSound(1);
        }
    }

    public int GetPlayerDirection() {
        return direction;
    }

    void resetSplash() {
        splashSprite.localScale = new Vector3(0,0,0);
    }

    /// <summary>
    /// Grows the splash from zero to full size over 0.2 seconds, then resets it to zero.
    /// </summary>
    void animateSplash() {
        splashSprite.DOScale(new Vector3(1, 1, 1), 0.2f).OnComplete(()=> { resetSplash();});
    }
}
