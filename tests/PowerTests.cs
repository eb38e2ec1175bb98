/*
 * Tests the power selector and two powers during a run. The selector opens when the pad is held
 * for 1.5 seconds, and a power then fires only when its charge in Powers.powerCharge is full (1).
 * The tests set charges directly, spawn asteroids or the boss near the ship, and check missile
 * targeting, overdrive drain and how each power ends.
 */
using UnityEngine;
using Xunit;

public class PowerTests : SceneTest
{
	static void OpenSelector()
	{
		// Holding a touch for 1.5 seconds is what brings up the selector.
		Do("touch 100 200", "wait 1.5");
		Assert.True(Game.powerSelector.activeSelf);
	}

	/// <summary>
	/// A power used with its charge not full keeps the charge; the caller checks it did nothing.
	/// </summary>
	static void UseWithoutFullCharge(string power)
	{
		// 0.9 is just under full, so the power must not fire.
		Powers.powerCharge.SetFloat(power, 0.9f);
		OpenSelector();
		Do("click Power" + power, "release", "wait 3");
		// Exact equality: a refused power must not touch the charge at all.
		Assert.Equal(0.9f, Powers.powerCharge.GetFloat(power));
	}

	[Fact]
	public void PowerOneSendsMissilesThatLockTheirOwnTargetsAndDestroyThem()
	{
		StartRun();
		UseWithoutFullCharge("1");
		Assert.Empty(Object.FindObjectsOfType<MissileController>());

		OpenSelector();
		ClearObstacles();
		Vector3 ship = Game.player.transform.position;
		// Two asteroids sit 40 and 70 units ahead with opposite side offsets, so each missile can
		// lock a different one.
		GameObject near = ReusingManager.Spawn(Game.asteroids[0], ship + new Vector3(5, 5, 40), Quaternion.identity);
		GameObject far = ReusingManager.Spawn(Game.asteroids[0], ship + new Vector3(-5, 8, 70), Quaternion.identity);
		Powers.powerCharge.SetFloat("1", 1);
		Do("click Power1", "wait 0.1");
		Assert.Equal(0, Powers.powerCharge.GetFloat("1"));
		MissileController[] missiles = Object.FindObjectsOfType<MissileController>();
		Assert.Equal(Powers.missileCount, missiles.Length);
		Assert.True(near.GetComponent<Locked>().enabled);
		Assert.True(far.GetComponent<Locked>().enabled);
		// Distinct targets show that missiles do not share a lock. Indexing [1] needs at least two
		// missiles.
		Assert.NotSame(missiles[0].target, missiles[1].target);

		Do("release", "wait 6");
		Assert.False(near.activeSelf);
		Assert.False(far.activeSelf);
		// Both asteroids are gone and the score has risen to at least 20.
		Assert.True(Vars.GetInt("score") >= 20);
	}

	[Fact]
	public void PowerTwoSpendsChargeInsteadOfHealthAndEnds()
	{
		StartRun();
		UseWithoutFullCharge("2");
		Assert.False(Powers.power2Active);

		Powers.powerCharge.SetFloat("2", 1);
		OpenSelector();
		Do("click Power2", "release", "wait 1");
		Assert.True(Powers.power2Active);
		// Under the overdrive a pyramid can be hurt from the start.
		SpawnBoss(2);
		Assert.False(Game.boss.GetComponent<HealthManager>().invincible);
		float charge = Powers.powerCharge.GetFloat("2");
		Assert.True(charge < 1);
		float health = Health(Game.player);
		// An asteroid is spawned on the ship to force a hit. The overdrive absorbs it from the
		// charge, which drops by more than 0.1, and health stays the same.
		ReusingManager.Spawn(Game.asteroids[0], Game.player.transform.position, Quaternion.identity);
		Do("wait 0.1");
		Assert.True(Health(Game.player) >= health);
		Assert.True(Powers.powerCharge.GetFloat("2") < charge - 0.1f);
		// Twelve more seconds drain the overdrive. It ends with zero charge and leaves the ship
		// vulnerable again.
		Do("wait 12");
		Assert.False(Powers.power2Active);
		Assert.Equal(0, Powers.powerCharge.GetFloat("2"));
		Assert.False(Game.player.GetComponent<HealthManager>().invincible);
	}
}
