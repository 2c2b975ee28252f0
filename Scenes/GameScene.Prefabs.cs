// The project's own scene (its prefabs), built in code in place of the Unity scene file, with blank placeholder art.
using Spine.Unity;
using Spine.Unity.Modules;
using UnityEngine;
using UnityEngine.UI;
using static SceneParts;

public static partial class GameScene
{
	// A floor across the screen; its top is the platform's height. Hero and enemy stand on separate colliders.
	static GameObject BaseStepPrefab()
	{
		var go = Obj("BaseStep");
		Art(go, 1600, 40);
		var v = go.AddComponent<BaseStepView>();
		v.heroCollider2d = Box(Obj("HeroGround", go.transform, layer: HeroGroundLayer), 16, 0.4f);
		v.enemyCollider2d = Box(Obj("EnemyGround", go.transform, layer: EnemyGroundLayer), 16, 0.4f);
		return go;
	}

	// 20 px high: LevelGenerator overlaps steps by 0.1, so each climbs 0.1 and a staircase 0.2 to 0.6, under the
	// enemies' step jump (0.62), who must climb it from its tall outer side when they walk in. A grounded walker
	// touching a side trigger jumps onto the step.
	static GameObject StepPrefab()
	{
		var go = Obj("Step", layer: StepLayer);
		Art(go, 40, 20);
		var v = go.AddComponent<StepView>();
		v.platformCollider = Box(go, 0.4f, 0.2f);
		v.leftCollider = StepSide(go, "Left", -0.2f);
		v.rightCollider = StepSide(go, "Right", 0.2f);
		return go;
	}

	static BoxCollider2D StepSide(GameObject step, string name, float x)
	{
		var go = Obj(name, step.transform, x, 0, StepLayer);
		go.tag = "stepTrigger";
		return Box(go, 0.1f, 0.2f, 0, true);
	}

	// A Spine character: its skeleton, the clip driver, and the gun on the "Glock" slot.
	static PlayerAnimationController Animated(GameObject go)
	{
		var anim = go.AddComponent<PlayerAnimationController>();
		anim.heroAnim = go.AddComponent<SkeletonAnimation>();
		go.AddComponent<SpriteAttacher>().slot = "Glock";
		return anim;
	}

	// Pivot at the feet: the box's bottom is the hero's position. The box is a flat sole, narrower than the 0.5 between two
	// staircases' inner ends: at its stop the hero stands under the next staircase on that side, whose lowest step may be
	// only 0.1 above, and the one above the staircase it climbs may be enabled while it climbs. So it hops low
	// (gravityModifier 14: 0.12 high), over each 0.1 step and never into the staircase above.
	static GameObject HeroPrefab(int id)
	{
		var go = Obj("Hero" + id, layer: HeroLayer);
		Body(go);
		Box(go, 0.4f, 0.04f, 0.02f);
		var anim = Animated(go);
		var hero = go.AddComponent<PlayerController>();
		hero.heroId = id;
		hero.gravityModifier = 14;
		hero.animationController = anim;
		var aim = hero.aimController = Obj("Aim", go.transform, 0.1f, 0.5f, active: false).AddComponent<AimController>();
		aim.gun = anim.heroAnim;
		aim.laser = Art(Obj("Laser", aim.transform, 0.6f, 0.1f), 300, 4);
		hero.splashSprite = Art(Obj("Splash", go.transform, 0.7f, 0.6f), 60, 60).transform;
		return go;
	}

	// Body 1 high from the feet, the head (double damage) above it. The enemies fall harder than the hero: with
	// gravityModifier 3.9 the jump-in arc EnemyViewController computes lands on the top step at the stopping position.
	static GameObject EnemyPrefab(string name)
	{
		var go = Obj(name, layer: EnemyLayer);
		Body(go);
		Box(go, 0.6f, 1f, 0.5f);
		var anim = Animated(go);
		var enemy = go.AddComponent<EnemyViewController>();
		enemy.gravityModifier = 3.9f;
		enemy.animController = anim;
		enemy.spriteAttacher = go.GetComponent<SpriteAttacher>();
		enemy.bulletSpawnTransform = Obj("Muzzle", go.transform, 0.45f, 0.75f).transform;
		var head = Obj("Head", go.transform, 0, 1.15f, EnemyLayer);
		Box(head, 0.5f, 0.3f, 0, true);
		head.AddComponent<EnemyHeadViewController>().enemyViewController = enemy;
		return go;
	}

	// The enemy's is dynamic without gravity, mass 1: its one push of bulletSpeed 400 for a 0.02 s step gives 8 units a
	// second. Its box is taller, so that aimed at the hero's feet it cannot step over the flat sole (0.16 a frame).
	static GameObject Bullet(string name, int layer, bool kinematic, float height)
	{
		var go = Obj(name, layer: layer);
		go.tag = "bullet";
		Art(go, 30, 10);
		Box(go, 0.3f, height, 0, true);
		Body(go, kinematic).gravityScale = 0;
		return go;
	}

	static GameObject HeroBulletPrefab()
	{
		var go = Bullet("Bullet", HeroBulletLayer, true, 0.1f);
		var v = go.AddComponent<BulletViewController>();
		v.bulletSprite = go.GetComponent<SpriteRenderer>();
		v.trail = go.AddComponent<TrailRenderer>();
		return go;
	}

	static GameObject ShopCellPrefab()
	{
		var go = Ui("ShopCell", null);
		var cell = go.AddComponent<CoinShopCellViewController>();
		cell.itemImage = MakeImage(go.transform, "ItemImage", -350);
		cell.nameText = MakeText(go.transform, "Name", "", -100, 40);
		cell.Description = MakeText(go.transform, "Description", "", -100, -40);
		cell.cost = MakeText(MakeButton(go.transform, "Buy", cell.Purchase, 330).transform, "Cost", "");
		return go;
	}

	static GameObject AnimCoinPrefab()
	{
		var go = Ui("AnimCoin", null);
		go.AddComponent<Image>();
		go.AddComponent<MoveToWards>();
		return go;
	}
}
