/*
 * Checks damage and scoring in a run: shots destroying an obstacle, pooled objects coming back
 * whole, objects leaving the boundary being despawned, the ship being hurt, healing and dying, and
 * a boss killed or passed raising the level. Ahead spawns a pooled prefab straight ahead of the
 * ship along z at a chosen distance, so a test can put something in the ship's path or on the ship
 * itself.
 */
using UnityEngine;
using Xunit;

public class CombatTests : SceneTest
{
	static GameObject Ahead(GameObject prefab, float distance)
	{
		return ReusingManager.Spawn(prefab, Game.player.transform.position + new Vector3(0, 0, distance), Quaternion.identity);
	}

	[Fact]
	public void ShotsDestroyAnObstacleForItsScoreTimesLevelAndThePoolGivesItBackWhole()
	{
		StartRun();
		Vars.SetInt("level", 2);
		ClearObstacles();
		int before = Vars.GetInt("score");
		// 15 units ahead, the obstacle must be shot down within 1.5 s; at level 2, the score rises
		// by 10 × 2 = 20 and the score text shows the new total.
		GameObject obstacle = Ahead(Game.asteroids[0], 15);
		Do("wait 1.5");
		Assert.False(obstacle.activeSelf);
		Assert.Equal(before + 10 * 2, Vars.GetInt("score"));
		Assert.Equal("" + Vars.GetInt("score"), Game.scoreText.text);

		// A second spawn of the same prefab must return the same pooled object, with its health
		// back at 3.
		GameObject again = Ahead(Game.asteroids[0], 300);
		Assert.Same(obstacle, again);
		Assert.Equal(3, Health(again));
	}

	[Fact]
	public void AnObstacleLeavingTheBoundaryGoesBackToThePool()
	{
		StartRun();
		GameObject obstacle = ReusingManager.Spawn(Game.crystals[0], Game.player.transform.position + new Vector3(5, 9, 300), Quaternion.identity);
		Do("wait 0.1");
		// Moved 200 behind and 30 above the ship, outside the boundary, the obstacle must be
		// despawned within 0.2 s.
		obstacle.transform.position = Game.player.transform.position + new Vector3(0, 30, -200);
		Do("wait 0.2");
		Assert.False(obstacle.activeSelf);
	}

	[Fact]
	public void HitsHurtTheShipWhichRegrowsAndDiesIntoTheGameOverMenu()
	{
		StartRun();
		ClearObstacles();
		float before = Health(Game.player);
		// Spawned at distance 0, on the ship, so it hits in the first wait. The ship loses exactly
		// the asteroid's damage.
		HealthManager asteroid = Ahead(Game.asteroids[0], 0).GetComponent<HealthManager>();
		Do("wait 0.1");
		float hurt = Health(Game.player);
		Assert.Equal(before - asteroid.damage, hurt);
		// The health bar's x scale is health divided by 20, to three decimals: 17 health gives
		// 0.85.
		Assert.Equal(hurt / 20, Game.healthbarPlayer.transform.localScale.x, 3);
		Assert.True(Game.playerCamera.GetComponent<Kino.AnalogGlitch>().scanLineJitter > 0);
		Do("wait 2.2");
		Assert.True(Health(Game.player) > hurt);

		// Debris is dropped on the ship up to five times, stopping as soon as the ship is gone.
		for (int i = 0; i < 5 && Game.player; i++) {
			Ahead(Game.debris[0], 0);
			Do("wait 0.1");
		}
		Assert.True(Game.player == null);
		Assert.Equal(GameManager.GameState.GAMEOVER, GameManager.instance.gameState);
		Do("wait 2");
		Assert.True(Shown("GameOverMenu"));
		Assert.False(Shown("HUD"));
		Assert.Equal("" + Vars.GetInt("score"), Game.finalScoreValue.GetComponent<TextMesh>().text);
		Assert.True(Game.finalScoreValue.activeSelf);
		Assert.False(Game.highScoreLabel.activeSelf);
		// Game over leaves time running below half speed.
		Assert.True(Time.timeScale < 0.5f);
	}

	[Fact]
	public void ABossKilledOrPassedGivesTheNextLevelWithAnotherBossAndField()
	{
		StartRun();
		// The game's own boss, so that NewLevel knows its kind; a closed pyramid is made hurtable.
		GameObject boss = Game.boss;
		boss.GetComponent<HealthManager>().invincible = false;
		int score = Vars.GetInt("score");
		GameObject field = ActiveField().gameObject;
		boss.GetComponent<DestroyedByPlayer>().enabled = true;
		boss.GetComponent<HealthManager>().ReduceHealth(1000);
		Assert.Equal(2, Vars.GetInt("level"));
		// Killing the first boss adds 100 × 1 to the score, raises the level to 2, swaps in
		// another boss and stops the old field following the ship.
		Assert.Equal(score + 100 * 1, Vars.GetInt("score"));
		Assert.False(boss.activeSelf);
		Assert.NotEqual(boss.name, Game.boss.name);
		Assert.False(field.GetComponent<FollowPlayer>().enabled);
		Assert.False(Game.healthbarBoss.gameObject.activeSelf);

		// A boss put 5 units behind the ship counts as passed within 0.1 s, which raises the level
		// to 3.
		SpawnBoss(1);
		Game.boss.transform.position = Game.player.transform.position - new Vector3(0, 0, 5);
		Do("wait 0.1");
		Assert.Equal(3, Vars.GetInt("level"));
	}
}
