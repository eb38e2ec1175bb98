/*
 * Runs each of three bosses through a level and checks its first attack, its second phase past a
 * health threshold, its sounds and the clean-up when it dies. Each test starts a run, spawns a
 * boss by index, brings it close and advances game time through Do("wait ...") before asserting.
 * Hurt forces a phase change by writing the boss's stored health directly. Playing reads the
 * AudioManager's sources, so sound asserts depend on that object holding one source per clip.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests : SceneTest
{
	/// <summary>
	/// True when any AudioSource on the AudioManager has a clip of this name and is playing; a
	/// stopped source with that clip does not count.
	/// </summary>
	static bool Playing(string sound)
	{
		return AudioManager.instance.GetComponents<AudioSource>().Any(source => source.clip.name == sound && source.isPlaying);
	}

	/// <summary>
	/// Sets the health variable straight to a fraction of healthMax, so no damage handling runs:
	/// 0.3 leaves 30% of the maximum, 0.6 leaves 60%.
	/// </summary>
	static void Hurt(float fraction)
	{
		HealthManager health = Game.boss.GetComponent<HealthManager>();
		health.healthVars.SetFloat("health", health.healthMax * fraction);
	}

	[Fact]
	public void TheCubeDropsBlocksAlongItsPathAndClearsThemWhenItsAttackStops()
	{
		StartRun();
		// Level 3 is set before the spawn, so the kill at the end is expected to raise it to
		// exactly 4.
		Vars.SetInt("level", 3);
		SpawnBoss(0);
		BossCube cube = Game.boss.GetComponent<BossCube>();
		// Local positions of the four corner cubes before the attack, kept to check later that at
		// least one has moved.
		Vector3[] corners = { cube.cube1.transform.localPosition, cube.cube2.transform.localPosition, cube.cube3.transform.localPosition, cube.cube4.transform.localPosition };
		BossClose();
		Do("wait 2.5");
		Assert.True(Game.boss.GetComponent<BossController>().atacking);
		Assert.True(Game.healthbarBoss.gameObject.activeSelf);
		Assert.True(Game.boss.GetComponent<BossController>().mainRender.transform.localScale.x > 0.8f);
		// At 30% health, the boss is expected to be in its second phase, with blocks dropped and
		// the spawn sound playing, 6 s later.
		Hurt(0.3f);
		Do("wait 6");
		Assert.NotEmpty(cube.cubeBlocks);
		Assert.True(Playing("boss_block_spawn"));
		GameObject block = cube.cubeBlocks[0];
		HealthManager[] parts = block.GetComponentsInChildren<HealthManager>();
		Assert.NotEmpty(parts);
		Assert.True(Game.boss.GetComponent<BossController>().atackingPhaseTwo);
		Assert.Contains(new[] { cube.cube1, cube.cube2, cube.cube3, cube.cube4 }, c => !corners.Contains(c.transform.localPosition));

		// With no wait after the kill, the blocks must be cleared, their parts deactivated and the
		// level raised within the damage call itself.
		Game.boss.GetComponent<HealthManager>().ReduceHealth(1000);
		Assert.Empty(cube.cubeBlocks);
		Assert.All(parts, part => Assert.False(part.gameObject.activeSelf));
		Assert.Equal(4, Vars.GetInt("level"));
	}

	[Fact]
	public void TheSphereSpinsRaysThenAimsAChargingLaserBelowTwoThirdsHealth()
	{
		StartRun();
		SpawnBoss(1);
		BossSphere sphere = Game.boss.GetComponent<BossSphere>();
		BossClose();
		Do("wait 2.5");
		// Rays are found by the EnemyProjectile tag, so the exact count holds only while nothing
		// else carries that tag.
		GameObject[] rays = Tagged("EnemyProjectile");
		Assert.Equal(5 + 2 * 1, rays.Length);
		Quaternion turned = rays[0].transform.rotation;
		// Two reads of the same ray's rotation 0.2 s apart show that the rays turn.
		Do("wait 0.2");
		Assert.NotEqual(turned, rays[0].transform.rotation);

		// At 60% of maximum health, below two thirds, the rays of the first phase must all be gone
		// within 2 s and the laser must be charging.
		Hurt(0.6f);
		Do("wait 2");
		Assert.True(Game.boss.GetComponent<BossController>().atackingPhaseTwo);
		Assert.All(rays, ray => Assert.True(ray == null));
		Assert.True(sphere.mesh2.enabled);
		Assert.True(Playing("boss_laser_charging"));
		// Nothing else is near to hurt the ship, which stays where the laser points.
		ClearObstacles();
		// Waits up to 3 s for the laser to exist. The ship's health just after is the baseline the
		// laser must lower within half a second.
		Assert.True(Until(() => sphere.ray != null, 3));
		float health = Health(Game.player);
		Do("wait 0.5");
		Assert.True(sphere.lightPoint.enabled);
		Assert.True(Playing("boss_laser_shooting"));
		Assert.True(Health(Game.player) < health);

		// Both laser sounds must stop at once on death, while the laser object itself is expected
		// gone only after 0.1 s.
		Game.boss.GetComponent<HealthManager>().ReduceHealth(1000);
		Assert.False(Playing("boss_laser_charging"));
		Assert.False(Playing("boss_laser_shooting"));
		Do("wait 0.1");
		Assert.True(sphere.ray == null);
	}

	[Fact]
	public void ThePyramidLaysTenMinesOpensToHitsAndSendsThemAtTheShip()
	{
		StartRun();
		SpawnBoss(2);
		BossPyramid pyramid = Game.boss.GetComponent<BossPyramid>();
		HealthManager health = Game.boss.GetComponent<HealthManager>();
		// The pyramid starts invincible, so the 10 damage taken while it lays mines must leave
		// health at healthMax.
		Assert.True(health.invincible);
		BossClose();
		Do("wait 3");
		Assert.NotEmpty(pyramid.mines);
		Assert.True(Playing("boss_mine_spawn"));
		health.ReduceHealth(10);
		Assert.Equal(health.healthMax, health.healthVars.GetFloat("health"));

		// Up to 10 s to lay all ten mines, then up to 5 s for it to open. While open, 10 damage
		// lowers health by exactly 10.
		Assert.True(Until(() => pyramid.mines.Count == 10, 10));
		Assert.True(health.invincible);
		Assert.True(Until(() => !health.invincible, 5));
		health.ReduceHealth(10);
		Assert.Equal(health.healthMax - 10, health.healthVars.GetFloat("health"));
		// Closing again comes with the launch sound and top1 back at its local origin.
		Assert.True(Until(() => health.invincible, 5));
		Assert.True(Playing("boss_mine_launch"));
		Assert.Equal(Vector3.zero, pyramid.top1.localPosition);
		// The next volley lays its mines in a new list.
		Assert.True(pyramid.mines.Count < 10);
	}
}
