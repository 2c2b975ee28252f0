// The project's own scene, built in code in place of the Unity scene file, with blank placeholder art.
using System.Collections.Generic;
using UnityEngine;
using static SceneParts;

// The game: world units at 100 px a unit on a 1080 × 1920 screen (±5.4 wide); the views are in GameScene.Views.cs, the prefabs in GameScene.Prefabs.cs.
public static partial class GameScene
{
	/// <summary>
	/// Layers 8 to 14 lie past Unity's built-in layers. Obj puts objects on them, and ignoredPairs
	/// names them through these constants.
	/// </summary>
	const int HeroLayer = 8, EnemyLayer = 9, HeroBulletLayer = 10, EnemyBulletLayer = 11, HeroGroundLayer = 12, EnemyGroundLayer = 13, StepLayer = 14;

	/// <summary>
	/// Read two at a time, each pair names two layers that never collide: hero with enemy, enemy
	/// with enemy, each side with its own bullets and with the other side's ground, and both kinds
	/// of bullet with every ground and step. Steps are not paired with heroes or enemies, so both
	/// stand on them, and hero bullets still hit enemies. The length must stay even.
	/// </summary>
	static readonly int[] ignoredPairs =
	{
		HeroLayer, EnemyLayer, EnemyLayer, EnemyLayer, HeroLayer, HeroBulletLayer, EnemyLayer, EnemyBulletLayer, HeroBulletLayer, EnemyBulletLayer,
		HeroLayer, EnemyGroundLayer, EnemyLayer, HeroGroundLayer,
		HeroBulletLayer, HeroGroundLayer, HeroBulletLayer, EnemyGroundLayer, HeroBulletLayer, StepLayer,
		EnemyBulletLayer, HeroGroundLayer, EnemyBulletLayer, EnemyGroundLayer, EnemyBulletLayer, StepLayer,
	};

	public static void Build()
	{
		// Layer collision is a global physics setting, so it is applied before any collider
		// exists.
		for (int i = 0; i < ignoredPairs.Length; i += 2) Physics2D.IgnoreLayerCollision(ignoredPairs[i], ignoredPairs[i + 1]);
		MakeSound();
		var canvas = MakeCanvas();
		// Made before the views, this background is the canvas's first child and draws behind
		// every screen.
		var bg = MakeImage(canvas, "Background");
		var views = MakeViews(canvas);

		var gen = Obj("LevelGenerator").AddComponent<LevelGenerator>();
		var heroes = Obj("HeroSpawner").AddComponent<HeroSpawner>();
		var enemies = Obj("EnemySpawner").AddComponent<EnemySpawner>();
		var bullets = Obj("BulletController").AddComponent<BulletController>();
		bullets.bulletContainer = Obj("HeroBullets", bullets.transform).transform;
		var enemyBullets = Obj("EnemyBulletController").AddComponent<EnemyBulletController>();
		enemyBullets.bulletContainer = Obj("EnemyBullets", enemyBullets.transform).transform;
		enemyBullets.bulletSpeed = 400;
		// The spawner's own transform, not a hero's, becomes playerTransform.
		enemies.playerTransform = heroes.transform;
		enemies.EnemyBulletController = enemyBullets;
		// The using block disposes the prefab scope at its end, even if a builder inside it
		// throws.
		using (UnityStandIn.Player.PrefabScope())
		{
			gen.baseStepPrefab = BaseStepPrefab();
			gen.stepPrefab = StepPrefab();
			heroes.heroes = new List<GameObject> { HeroPrefab(0), HeroPrefab(1), HeroPrefab(2) };
			enemies.enemySoldiers = new[] { EnemyPrefab("Soldier") };
			enemies.Bosses = new[] { EnemyPrefab("Boss1"), EnemyPrefab("Boss2"), EnemyPrefab("Boss3"), EnemyPrefab("Boss4"), EnemyPrefab("Boss5") };
			bullets.bulletPrefab = HeroBulletPrefab();
			enemyBullets.bulletPrefab = Bullet("EnemyBullet", EnemyBulletLayer, false, 0.3f);
			views.shopViewController.cellRef = ShopCellPrefab();
			views.coinCollectorView.animCoin = AnimCoinPrefab();
		}

		// Made before the camera, whose Start reads the hero this one spawns in its own Start.
		var game = Obj("GameViewController").AddComponent<GameViewController>();
		game.bg = bg;
		game.level = views.mainMenuViewController.leveltText;
		game.viewController = views;
		game.levelGenerator = gen;
		game.heroSpawner = heroes;
		game.enemySpawner = enemies;
		game.bulletController = bullets;
		game.bulletParticle = Obj("BulletParticle").AddComponent<ParticleSystem>();

		var cam = MakeCamera();
		cam.gameObject.AddComponent<CameraController>().gameViewController = game;
		views.coinCollectorView.camera = cam;
	}

	public static Camera MakeCamera()
	{
		var go = Obj("Main Camera");
		go.tag = "MainCamera";
		// At z −10 the camera sits in front of the z 0 plane. orthographicSize 9.6 is half the
		// screen's 19.2-unit height: 1920 px at 100 px a unit.
		go.transform.position = new Vector3(0, 0, -10);
		var cam = go.AddComponent<Camera>();
		cam.orthographicSize = 9.6f;
		return cam;
	}

	// The UI at the world's origin, scaled to world units (the coin flights measure from the camera's height).
	public static Transform MakeCanvas()
	{
		var canvas = Ui("Canvas", null).transform;
		// A 0.01 scale turns one canvas pixel into 0.01 units, so the coin text at x 400 lies 4
		// units right of the origin.
		canvas.localScale = Vector3.one * 0.01f;
		return canvas;
	}

	static void MakeSound()
	{
		var s = Obj("SoundController").AddComponent<SoundController>();
		// Clip lengths are in seconds at 44100 samples a second, so the 60 s music clip holds
		// 2,646,000 samples. The boss music is kept only through its source.
		s.music = Clip("Music", 60);
		s.musicSource = Source(s, s.music);
		s.musicSourceBoss = Source(s, Clip("BossMusic", 60));
		s.soundsSources = new[] { Source(s, null), Source(s, null), Source(s, null), Source(s, null), Source(s, null) };
		s.gunSounds = Clips("Gun", 27, 0.3f);
		s.deathSounds = Clips("Death", 3, 0.5f);
		s.bossDeathSounds = Clips("BossDeath", 2, 0.8f);
		s.buttonClickSound = Clip("ButtonClick", 0.1f);
		s.jumpSound = Clip("Jump", 0.2f);
		s.running = Clip("Running", 1);
		s.coinCollection = Clip("CoinCollection", 0.2f);
		s.coinSpill = Clip("CoinSpill", 0.5f);
		s.levelCompleted = Clip("LevelCompleted", 2);
		s.levelFailed = Clip("LevelFailed", 2);
		s.dropItem = Clip("DropItem", 0.4f);
		s.bloodSplash = Clip("BloodSplash", 0.3f);
		s.buttonTap = Clip("ButtonTap", 0.1f);
		s.uiOpen = Clip("UIOpen", 0.2f);
		s.uiClose = Clip("UIClose", 0.2f);
	}

	/// <summary>
	/// Each source is added to the SoundController's own object, so all seven of them share one
	/// GameObject.
	/// </summary>
	static AudioSource Source(Component owner, AudioClip clip)
	{
		var a = owner.gameObject.AddComponent<AudioSource>();
		a.clip = clip;
		return a;
	}
}
