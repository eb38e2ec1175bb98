/*
 * Checks scene components outside core combat: lines between near stars, dust fields following the
 * ship, particles seeking their target and trails matching the ship, timed clean-up of trails and
 * locks, and components added by hand to bare objects. Particles copies a system's current
 * particles into an array, so positions and velocities can be compared across waits. The tests
 * read state after fixed waits, so their timings bound how long each behaviour may take.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentTests : SceneTest
{
	[Fact]
	public void StarsCloseToEachOtherAreJoinedByLines()
	{
		Do("wait 0.1");
		ParticlePlexusStars plexus = Object.FindObjectOfType<ParticlePlexusStars>();
		LineRenderer[] lines = plexus.GetComponentsInChildren<LineRenderer>().Where(line => line.enabled).ToArray();
		Assert.NotEmpty(lines);
		// Every line that is switched on must join two points closer than the plexus's
		// maxDistance.
		Assert.All(lines, line => Assert.True(Vector3.Distance(line.GetPosition(0), line.GetPosition(1)) < plexus.maxDistance));
	}

	static ParticleSystem.Particle[] Particles(ParticleSystem system)
	{
		// GetParticles copies at most the array's length, so an array sized to particleCount takes
		// every particle.
		ParticleSystem.Particle[] list = new ParticleSystem.Particle[system.particleCount];
		system.GetParticles(list);
		return list;
	}

	[Fact]
	public void AFieldFollowsTheShipKeepsItsDustNearAndSwitchesOffFarBehind()
	{
		// The dust stands still on the start menu (the ship flies on there, so wrapping moves it along z only).
		Do("wait 10");
		ParticleSystem dust = ActiveField().GetComponent<ParticleSystem>();
		float[] menu = Particles(dust).Select(p => p.position.x).ToArray();
		Do("wait 2");
		Assert.Equal(menu, Particles(dust).Select(p => p.position.x));

		Do("click NewGame", "wait 4");
		FieldController field = ActiveField();
		float distance = field.GetComponent<InfiniteParticleField>().distance;
		dust = field.GetComponent<ParticleSystem>();
		// The ship is made invincible so that it survives long enough to cover four field
		// distances within 30 s.
		Game.player.GetComponent<HealthManager>().invincible = true;
		float[] playing = Particles(dust).Select(p => p.position.x).ToArray();
		float start = Game.player.transform.position.z;
		Assert.True(Until(() => Game.player.transform.position.z > start + distance * 4, 30));
		// The field must keep the ship's z to one decimal place.
		Assert.Equal(Game.player.transform.position.z, field.transform.position.z, 1);
		ParticleSystem.Particle[] after = Particles(dust);
		// Each particle is compared with the one at the same index before the flight: every x has
		// changed and each lies within distance of the field's centre on every axis.
		Assert.All(Enumerable.Range(0, after.Length), i => Assert.NotEqual(playing[i], after[i].position.x));
		Vector3 centre = field.transform.position;
		Assert.All(after, p => Assert.True(Mathf.Abs(p.position.x - centre.x) <= distance && Mathf.Abs(p.position.y - centre.y) <= distance && Mathf.Abs(p.position.z - centre.z) <= distance));

		// Deactivate does not switch the field off at once. It is still on after 1.1 s while the
		// ship is near, and goes off only once the ship is moved distance × 10 + 50 ahead.
		field.Deactivate();
		Do("wait 1.1");
		Assert.True(field.gameObject.activeSelf);
		Game.player.transform.position += new Vector3(0, 0, distance * 10 + 50);
		Do("wait 1.1");
		Assert.False(field.gameObject.activeSelf);
	}

	[Fact]
	public void ParticlesSeekTheirTargetAndTheTrailKeepsTheShipsPace()
	{
		Do("login Ann");
		StartRun();
		Assert.True(GameScene.daily.charging.activeSelf);
		ParticleSystem charging = GameScene.daily.charging.GetComponent<ParticleSystem>();
		// Turned round and started afresh, its local-space particles still head for the ship.
		charging.transform.rotation = Quaternion.Euler(0, 180, 0);
		// Twenty default particles replace the current ones, all at the local origin with zero
		// velocity.
		charging.SetParticles(new ParticleSystem.Particle[20], 20);
		Do("wait 0.5");
		Vector3 toShip = Game.player.transform.position - charging.transform.position;
		// Velocities are local, so each is turned by the system's rotation before its direction is
		// compared with the way to the ship.
		Assert.All(Particles(charging), p => Assert.True(Vector3.Dot(charging.transform.rotation * p.velocity, toShip) > 0));

		ParticleSystem trail = Game.player.GetComponent<PlayerController>().shipModel1.GetComponentInChildren<ParticleSystem>();
		trail.Emit(1);
		Do("wait 0.1");
		// The emitted trail particle's z speed must match half the ship's, to the nearest whole
		// unit.
		Assert.Equal(Game.player.GetComponent<Rigidbody>().velocity.z * 0.5f, Particles(trail)[0].velocity.z, 0);
	}

	[Fact]
	public void TrailsLockedAndDestroyedByPlayerTimeOut()
	{
		StartRun();
		GameObject missile = ReusingManager.Spawn(Powers.missilePrefab, Game.player.transform.position, Quaternion.identity);
		// The despawned missile's trail must stay on for about 2 s: still active at 1.8 s and gone
		// by 2.2 s.
		TrailRemover trail = Object.FindObjectOfType<TrailRemover>();
		ReusingManager.Despawn(missile);
		Do("wait 1.8");
		Assert.True(trail.gameObject.activeSelf);
		Do("wait 0.4");
		Assert.False(trail.gameObject.activeSelf);

		// Placed 30 up, 30 aside and 300 ahead so nothing reaches it. Locked and DestroyedByPlayer
		// must both switch themselves off between 2.8 and 3.2 s.
		GameObject obstacle = ReusingManager.Spawn(Game.debris[0], Game.player.transform.position + new Vector3(30, 30, 300), Quaternion.identity);
		obstacle.GetComponent<Locked>().enabled = true;
		obstacle.GetComponent<DestroyedByPlayer>().enabled = true;
		Do("wait 2.8");
		Assert.True(obstacle.GetComponent<Locked>().enabled);
		Do("wait 0.4");
		Assert.False(obstacle.GetComponent<Locked>().enabled);
		Assert.False(obstacle.GetComponent<DestroyedByPlayer>().enabled);
	}

	[Fact]
	public void UnusedComponentsRunWhenAttached()
	{
		StartRun();
		// A bare object with a Rigidbody moving at z speed 5. Within 1 s, EvasiveManeuver must
		// steer it toward negative x inside its boundary, while z speed stays 5 and y stays 0.
		GameObject dodger = new GameObject("Dodger");
		dodger.transform.position = new Vector3(4, 2, 0);
		dodger.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 5);
		EvasiveManeuver maneuver = dodger.AddComponent<EvasiveManeuver>();
		maneuver.boundary = new Boundary { xMin = -5, xMax = 5, yMin = -100, yMax = 100 };
		maneuver.dodge = 3;
		maneuver.smoothing = 10;
		maneuver.tilt = 2;
		maneuver.maneuverTime = new Vector2(2, 2);
		maneuver.maneuverWait = new Vector2(1, 1);
		Do("wait 1");
		Assert.True(dodger.GetComponent<Rigidbody>().velocity.x < 0);
		Assert.Equal(5, dodger.GetComponent<Rigidbody>().velocity.z);
		Assert.Equal(0, dodger.transform.position.y);
		Assert.True(dodger.transform.position.x < 4);

		Vector3 ship = Game.player.transform.position;
		// A Missile_boss started 6 up, 6 aside and 60 ahead of the ship must, after 1 s, be 2 to 5
		// units to the side in x and face toward the ship.
		GameObject missile = new GameObject("BossMissile");
		missile.transform.position = ship + new Vector3(6, 6, 60);
		missile.AddComponent<Missile_boss>();
		Do("wait 1");
		Assert.InRange(missile.transform.position.x - Game.player.transform.position.x, 2, 5);
		Assert.True(Vector3.Dot(missile.transform.forward, Game.player.transform.position - missile.transform.position) > 0);
	}
}
