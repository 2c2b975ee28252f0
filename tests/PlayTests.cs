/*
 * Plays levels through the running scenes and checks the results on the shared GameState and the
 * view controllers. State, Hero and Enemy read the live singletons on every call, so they always
 * see the enemy or hero the scene holds at that moment. WaitFor steps frames until a condition
 * holds and then asserts it, so a timeout fails the test instead of hanging it. ShootAt builds on
 * both: it waits for the aiming state with an idle enemy, works out the angle to a point picked by
 * Body, Head or a lambda, waits for the sweeping aim to reach that angle and then taps. Every test
 * calls Harness.Fresh and then Harness.StartGame before it presses anything.
 */
using System;
using System.Linq;
using Drasavo.MrGun.Game;
using Drasavo.MrGun.Utils;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// Playing a level through the scenes: aiming, firing, hits, kills, the boss, level completion and
/// losing.
/// </summary>
public class PlayTests
{
	static GameState State
	{
		get { return GameState.SharedInstance; }
	}

	static PlayerController Hero
	{
		get { return GameViewController.Instance.player; }
	}

	/// <summary>
	/// Reads the spawner's non-public enemyRefs field by name. It returns whichever enemy is
	/// spawned now, or null once that enemy is destroyed, which is why the wait conditions call it
	/// again on every frame instead of keeping one result.
	/// </summary>
	static EnemyViewController Enemy()
	{
		return Harness.Get<EnemyViewController>(GameViewController.Instance.enemySpawner, "enemyRefs");
	}

	/// <summary>
	/// The loop bound turns seconds into frames by dividing by Player.FrameTime; with a FrameTime
	/// of 0.02, the default 15 seconds allows at most 750 frames. The last Assert checks the
	/// condition again, so a condition that never came true fails here.
	/// </summary>
	static void WaitFor(Func<bool> condition, float seconds = 15)
	{
		for (int frame = 0; frame < seconds / Player.FrameTime && !condition(); frame++)
			Player.Frame();
		Assert.True(condition());
	}

	// Waits for the hero to aim at an enemy standing still, then for the sweep to point at the target.
	internal static void ShootAt(Func<EnemyViewController, Vector3> target)
	{
		WaitFor(() => State.getGamePlayState() == GamePlayState.k_aimHero && Enemy() != null && Enemy().animController.animstate == "Idle");
		Vector3 start = Hero.transform.position + Vector3.up * 0.5f;
		Vector3 point = target(Enemy());
		// Makes the horizontal distance absolute, so the angle above horizontal is the same
		// whether the enemy stands left or right of the hero. For example, a point 3 across and 3
		// up from start gives Atan2(3, 3) = 45 degrees.
		float wanted = Mathf.Atan2(point.y - start.y, Mathf.Abs(point.x - start.x)) * Mathf.Rad2Deg;
		// Angles under 5 degrees are raised to 5, so a target at or below the muzzle height is
		// aimed at with 5 degrees.
		if (wanted < 5)
			wanted = 5;
		// The sweep must come within 0.6 degrees of the wanted angle inside 5 seconds. The tap
		// then fires at whatever angle the aim holds in that frame.
		WaitFor(() => Math.Abs(Hero.aimController.angle - wanted) < 0.6f, 5);
		Player.Tap();
	}

	/// <summary>
	/// Internal so the saved-progress and store tests can aim with it too. It uses the same
	/// half-unit lift that ShootAt adds to the hero's start.
	/// </summary>
	internal static Vector3 Body(EnemyViewController enemy)
	{
		return enemy.transform.position + Vector3.up * 0.5f;
	}

	static Vector3 Head(EnemyViewController enemy)
	{
		return enemy.GetComponentInChildren<EnemyHeadViewController>().transform.position;
	}

	[Fact]
	public void ALevelIsPlayedThroughItsSoldiersAndBossToTheNext()
	{
		Harness.Fresh();
		Harness.StartGame();
		Player.Press("Play");
		int soldiers = GameController.SharedInstance.gameMetadata.GetEnemyCountAtLevel(1);

		EnemyViewController first = Enemy();
		Assert.Equal(0, first.enemyData.ID);
		ShootAt(Body);
		WaitFor(() => State.enemyKilledCount == 1, 5);
		// One body-shot kill is worth 5 points and fills the level slider to 1.
		Assert.Equal(5, State.Score);
		Assert.Equal(1f, GameViewController.Instance.viewController.gamePlayViewController.levelSlider.value);

		// The hero climbs to the next platform and the next soldier comes in; a headshot flies coins in.
		WaitFor(() => State.getGamePlayState() == GamePlayState.k_aimHero);
		Assert.Equal(1, State.platformIndex);
		Assert.True(Hero.transform.position.y > -1f);
		Assert.NotSame(first, Enemy());
		// Unity's overloaded == reports a destroyed object as null, so this shows the first
		// soldier's object is gone, not just out of sight.
		Assert.True(first == null);
		for (int kill = 2; kill <= soldiers; kill++)
		{
			ShootAt(Head);
			WaitFor(() => State.enemyKilledCount == kill, 5);
		}
		Assert.Equal(5 * (soldiers - 1) + 10, State.Score);
		Player.Wait(3);
		// The fresh game starts with 500 coins, so this range says the headshot coins have been
		// counted once the 3 second wait is over.
		Assert.InRange(State.Coins, 501, 504);

		// After the soldiers the boss comes with its name and health bar.
		WaitFor(() => Enemy() != null && Enemy().enemyData.ID == 1 && Enemy().animController.animstate == "Idle");
		Assert.Equal("Razor", Harness.Text("BossName"));
		int score = State.Score;
		ShootAt(Body);
		// The first body shot on the boss adds 10 without a kill, so enemyKilledCount stays at the
		// soldier count.
		WaitFor(() => State.Score == score + 10, 5);
		Assert.Equal(soldiers, State.enemyKilledCount);

		// Harness.Log gathers the output of the killing shot so that the analytics line it writes
		// can be checked.
		string log = Harness.Log(() =>
		{
			ShootAt(Body);
			WaitFor(() => State.enemyKilledCount == soldiers + 1, 5);
		});
		// Traced from the score before the boss: +10 for the first hit, then the killing shot
		// brings the total to score + 35, and one boss gadget is counted as removed.
		Assert.Equal(score + 10 + 10 + 15, State.Score);
		Assert.Equal(1, State.BossGadgetRemovedCount);
		Assert.Equal("LEVEL COMPLETED", Harness.Text("LevelCompleted"));
		Assert.Contains("Analytics: Level Completed GP", log);

		// 4.5 seconds covers the level-completed screen before level 2 is in the game-play view.
		Player.Wait(4.5f);
		Assert.Equal(2, State.Level);
		Assert.Equal("2", Harness.Text("Level"));
		Assert.Equal(Views.GamePlay, GameViewController.Instance.viewController.currentView);
		WaitFor(() => State.getGamePlayState() == GamePlayState.k_aimHero);
	}

	[Fact]
	public void AMissLetsTheEnemyShootTheHeroAndTheGameIsOver()
	{
		Harness.Fresh();
		Harness.StartGame();
		Player.Press("Play");
		// Aims 1 unit to the side of the hero and 1.5 up, away from the enemy, so the shot misses
		// and the enemy gets to fire back.
		ShootAt(enemy => Hero.transform.position + new Vector3(1, 1.5f, 0));
		WaitFor(() => State.getGamePlayState() == GamePlayState.k_EnemyFired, 5);
		WaitFor(() => Hero.animationController.animstate == "Dead", 5);
		Assert.Equal(0, State.enemyKilledCount);
		Player.Wait(2.5f);
		Assert.Equal(Views.GameOver, GameViewController.Instance.viewController.currentView);
		// The enemy's bullet has left the screen and is back in its pool.
		EnemyBulletController bullets = GameViewController.Instance.enemySpawner.EnemyBulletController;
		// Ten entries in the non-public bulletCache list mean the fired bullet has gone back into
		// the pool.
		Assert.Equal(10, Harness.Get<System.Collections.Generic.List<GameObject>>(bullets, "bulletCache").Count);
	}

	[Fact]
	public void TheStaircasesAlternateSidesAndClimb()
	{
		Harness.Fresh();
		Harness.StartGame();
		LevelGenerator generator = GameViewController.Instance.levelGenerator;
		// Platform 0 is fixed: it stops at -1.5 with height -1. Later platforms are checked
		// against it.
		Assert.Equal(-1.5f, generator.GetPlatformStoppingPosition(0));
		Assert.Equal(-1f, generator.GetPlatormHeight(0));
		for (int platform = 1; platform < 10; platform++)
		{
			float stop = generator.GetPlatformStoppingPosition(platform);
			// Platform i's stop is on the right for even i: its start offset, 0.225 per step and 0.2.
			Assert.Equal(platform % 2 == 1 ? 1 : -1, Math.Sign(stop));
			// The bounds work out as 0.25 + 0.45 + 0.2 = 0.9 and 1 + 1.35 + 0.2 = 2.55, each
			// widened by 0.001 for float rounding.
			Assert.InRange(Math.Abs(stop), 0.25f + 2 * 0.225f + 0.2f - 0.001f, 1f + 6 * 0.225f + 0.2f + 0.001f);
			Assert.True(generator.GetPlatormHeight(platform) > generator.GetPlatormHeight(platform - 1));
		}
		Assert.Equal(3f, generator.GetEnemyCount());

		int platforms = UnityEngine.Object.FindObjectOfType<LevelGenerator>().GetComponentsInChildren<BaseStepView>().Length;
		// UpdatePlatforms(4) must leave the step count unchanged, and UpdatePlatforms(5) must add
		// exactly 5 BaseStepView children.
		generator.UpdatePlatforms(4);
		Assert.Equal(platforms, generator.GetComponentsInChildren<BaseStepView>().Length);
		generator.UpdatePlatforms(5);
		Assert.Equal(platforms + 5, generator.GetComponentsInChildren<BaseStepView>().Length);
	}

	/// <summary>
	/// Spawns the enemy for data index 2 straight through the spawner, skipping the level order. It
	/// then waits for Idle, because damage only lands while the enemy stands idle.
	/// </summary>
	static EnemyViewController Boss()
	{
		GameViewController.Instance.enemySpawner.SpawnEnemy(GameController.SharedInstance.gameMetadata.GetEnemyData(2));
		EnemyViewController boss = Enemy();
		WaitFor(() => boss.animController.animstate == "Idle");
		return boss;
	}

	[Fact]
	public void ABossKillStripsAGadgetUntilTheTenthKills()
	{
		Harness.Fresh();
		Harness.StartGame();
		Player.Press("Play");

		// The counter is set before each kill to pick the case. From 3 the kill plays Helmet and
		// gives 4; from 6 it plays Hit and gives 7; from 9 it plays Dead and resets to 0.
		State.BossGadgetRemovedCount = 3;
		EnemyViewController boss = Boss();
		// DeductDamage is called directly with 100 so the kill happens without any aiming.
		boss.DeductDamage(100, boss.transform.position);
		Assert.Equal("Helmet", boss.animController.animstate);
		Assert.Equal(4, State.BossGadgetRemovedCount);
		Assert.Equal(FiringStatus.k_killedEnemy, GameViewController.Instance.heroFiringStatus);
		Player.Wait(1);
		Assert.Contains(boss.GetComponents<Spine.Unity.Modules.SpriteAttacher>(), a => a.slot == "Helmet");

		State.BossGadgetRemovedCount = 6;
		boss = Boss();
		boss.DeductDamage(100, boss.transform.position);
		Assert.Equal("Hit", boss.animController.animstate);
		Assert.Equal(7, State.BossGadgetRemovedCount);

		State.BossGadgetRemovedCount = 9;
		boss = Boss();
		boss.DeductDamage(100, boss.transform.position);
		Assert.Equal("Dead", boss.animController.animstate);
		Assert.Equal(0, State.BossGadgetRemovedCount);
		Player.Wait(1.1f);
		Assert.True(boss == null);
	}

	[Fact]
	public void AHitThatLeavesHitPointsMovesBothSidesOnAPlatform()
	{
		Harness.Fresh();
		Harness.StartGame();
		Player.Press("Play");
		WaitFor(() => State.getGamePlayState() == GamePlayState.k_aimHero);
		EnemyViewController boss = Boss();
		float hitPoints = boss.enemyData.HitPoints;
		// One point of damage leaves hit points above zero. The firing status becomes k_hitEnemy,
		// not a kill.
		boss.DeductDamage(1, boss.transform.position);
		Assert.Equal(hitPoints - 1, boss.enemyData.HitPoints);
		Assert.Equal(FiringStatus.k_hitEnemy, GameViewController.Instance.heroFiringStatus);
		Assert.Equal("Hit", boss.animController.animstate);
		// Hits land only while the enemy stands idle.
		boss.DeductDamage(1, boss.transform.position);
		Assert.Equal(hitPoints - 1, boss.enemyData.HitPoints);

		// Finishing the firing with only a hit still moves play to platform 1, and no kill is
		// counted.
		GameViewController.Instance.HeroFiringCompleted();
		Assert.Equal(1, State.platformIndex);
		Assert.Equal(0, State.enemyKilledCount);
	}
}
