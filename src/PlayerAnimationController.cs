/*
 * Plays the hero's Spine animations on track 0, so each new one replaces the last. SetAnimState
 * maps a state name to a play method, skipping a name equal to the last request. When an animation
 * finishes, AnimationComplete sends one-shot actions back to Idle and turns Walk Start into the
 * looping Walk. Start subscribes to the skeleton's Complete event and OnDestroy removes the
 * handler.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class PlayerAnimationController : MonoBehaviour {

    public SkeletonAnimation heroAnim;
    /// <summary>
    /// Holds the last requested state. Idle overwrites it, which is what lets the same action play
    /// again: a second Shoot sent before the first finishes is dropped, but once Shoot completes
    /// and Idle runs, Shoot plays again.
    /// </summary>
    public string animstate = "None";

    /// <summary>
    /// Set only by StartWalk and cleared by every other play method except Walk. StartWalk does
    /// nothing while it is set, and StopWalking does nothing while it is clear.
    /// </summary>
    private bool isWalking;

    void Start()
    {
        heroAnim.state.Complete += AnimationComplete;
    }

    void OnDestroy()
    {
        if (heroAnim.state != null)
        {
            heroAnim.state.Complete -= AnimationComplete;
        }
    }
    public void SetAnimState(string state)
    {
        if (state == animstate)
        {
            return;
        }
        animstate = state;
        
        switch (state)
        {
            case HeroAnimations.Dead:
                Dead();
                break;
            case HeroAnimations.Idle:
                Idle();
                break;
            case HeroAnimations.Shoot:
                Shoot();
                break;
            case HeroAnimations.StraightShoot:
                StraightShoot();
                break;
            case HeroAnimations.WalkStart:
                StartWalk();
                break;
            case HeroAnimations.WalkEnd:
                StopWalking();
                break;
            case HeroAnimations.TakeDamage:
                Hit();
                break;
            case HeroAnimations.RemoveElbowPad:
                RemoveElbow();
                break;
            case HeroAnimations.RemoveHelmet:
                RemoveHelmet();
                break;
            case HeroAnimations.RemoveVest:
                RemoveVest();
                break;
            case HeroAnimations.RemoveKnee1:
                RemovekneePad1();
                break;
            case HeroAnimations.RemoveKnee2:
                RemovekneePad2();
                break;
            // Names with no case, such as Walk, None or JumpDwon, play Idle, which then records
            // Idle: SetAnimState("Walk") ends with animstate "Idle".
            default:
                Idle();
                break;
        }

    }

    public void AnimationComplete(TrackEntry entry)
    {
        // A completion counts only for the animation last requested, so one cut off by a newer
        // request does nothing. After Walk Start, animstate stays Walk Start while Walk loops, so
        // Walk's loop completions are ignored until another state is set.
        if (animstate == entry.animation.Name)
        {
            switch (entry.animation.Name)
            {
                case HeroAnimations.Shoot:
                    Idle();
                    break;

                case HeroAnimations.StraightShoot:
                    Idle();
                    break;

                case HeroAnimations.WalkStart:
                    Walk();
                    break;
                case HeroAnimations.WalkEnd:
                    Idle();
                    break;
                case HeroAnimations.RemoveKnee1:
                    Idle();
                    break;
                case HeroAnimations.RemoveKnee2:
                    Idle();
                    break;
                case HeroAnimations.RemoveElbowPad:
                    Idle();
                    break;
                case HeroAnimations.RemoveHelmet:
                    Idle();
                    break;
                case HeroAnimations.RemoveVest:
                    Idle();
                    break;
                case HeroAnimations.TakeDamage:
                    Idle();
                    break;
                // Idle loops, so each finished loop sets Idle again, restarting it from the
                // beginning.
                case HeroAnimations.Idle:
                    Idle();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Dead has no completion case, so no other animation follows it on its own.
    /// </summary>
    void Dead()
    {
        isWalking = false;
        heroAnim.state.SetAnimation(0, HeroAnimations.Dead, false);
    }

    void Idle()
    {
        isWalking = false;
        heroAnim.state.SetAnimation(0, HeroAnimations.Idle, true).TimeScale = 1f;
        animstate = HeroAnimations.Idle;
    }

    void Shoot()
    {
        isWalking = false;
        // Shoot plays at 1.5 times normal speed, so its completion and the return to Idle come
        // sooner.
        heroAnim.state.SetAnimation(0, HeroAnimations.Shoot, false).TimeScale = 1.5f;
    }

    void Hit()
    {
        isWalking = false;
        heroAnim.state.SetAnimation(0, HeroAnimations.TakeDamage, false).TimeScale = 1f;
    }

    void RemoveElbow()
    {
        isWalking = false;
        heroAnim.state.SetAnimation(0, HeroAnimations.RemoveElbowPad, false).TimeScale = 1f;
    }

    void RemoveHelmet()
    {
        isWalking = false;
        heroAnim.state.SetAnimation(0, HeroAnimations.RemoveHelmet, false).TimeScale = 1f;
    }

    void RemoveVest()
    {
        isWalking = false;
        heroAnim.state.SetAnimation(0, HeroAnimations.RemoveVest, false).TimeScale = 1f;
    }

    void RemovekneePad1()
    {
        isWalking = false;
        heroAnim.state.SetAnimation(0, HeroAnimations.RemoveKnee1, false).TimeScale = 1f;
    }

    void RemovekneePad2()
    {
        isWalking = false;
        heroAnim.state.SetAnimation(0, HeroAnimations.RemoveKnee2, false).TimeScale = 1f;
    }
    void StraightShoot()
    {
        isWalking = false;
        heroAnim.state.SetAnimation(0, HeroAnimations.StraightShoot, false);
    }
    void Walk()
    {
        heroAnim.state.SetAnimation(0, HeroAnimations.Walk, true);
    }

    void StartWalk()
    {
        if (isWalking)
        {
            return;
        }
        isWalking = true;
        heroAnim.state.SetAnimation(0, HeroAnimations.WalkStart, false);
    }

    /// <summary>
    /// A Walk end request while not walking plays nothing, yet SetAnimState has already recorded
    /// Walk end, so a later Walk end is skipped until another state is set.
    /// </summary>
    void StopWalking()
    {
        if (!isWalking)
        {
            return;
        }
        isWalking = false;
        heroAnim.state.SetAnimation(0, HeroAnimations.WalkEnd, false);
    }
}
