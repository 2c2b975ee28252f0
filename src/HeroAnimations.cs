/*
 * Names of the hero's Spine animations. PlayerAnimationController passes them to SetAnimation and
 * compares them with the names of finished animations, so each one it plays must match an
 * animation in the skeleton data exactly, including case and spaces.
 */
using UnityEngine;

public class HeroAnimations : MonoBehaviour {

	public const string None = "None";
    public const string Dead = "Dead";
	public const string Idle = "Idle";
	public const string Shoot = "Shoot";
	public const string StraightShoot = "Straight Shoot";
	public const string Walk = "Walk";
    public const string WalkStart = "Walk Start";
    public const string WalkEnd = "Walk end";
	public const string JumpDwon = "JumpDwon";
    public const string TakeDamage = "Hit";
    public const string RemoveElbowPad = "Elbow pad";
    public const string RemoveHelmet = "Helmet";
    public const string RemoveVest = "Kevlar";
    public const string RemoveKnee1 = "Knee1";
    public const string RemoveKnee2 = "Knee2";
}
