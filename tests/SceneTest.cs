// Every test starts the scene the start builds, on fresh stand-ins, and drives it as the commands do.
using System;
using System.IO;
using System.Linq;
using EasyMobile;
using GameSparks.Core;
using Leguar.HiddenVars;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
	// What the game printed; no test may end with an exception in it.
	protected static StringWriter log;

	protected SceneTest()
	{
		log = new StringWriter();
		Console.SetOut(log);
		Host.Reset();
		GSServer.Reset();
		Social.Reset();
		StandardPurchasingModule.Reset();
		Advertisement.showResult = ShowResult.Finished;
		MobileNativeShare.opened = null;
		GameScene.Launch();
	}

	public void Dispose()
	{
		Assert.DoesNotContain("Exception: ", log.ToString());
	}

	// A command that the start refuses fails the test.
	protected static void Do(params string[] lines)
	{
		foreach (string line in lines) {
			int before = log.GetStringBuilder().Length;
			Commands.Run(line);
			Assert.DoesNotMatch("No button |Unknown command|Wrong command|touchpad is not there", log.ToString().Substring(before));
		}
	}

	/// <summary>
	/// Runs tenths of a second until the condition holds, at most the given time.
	/// </summary>
	protected static bool Until(System.Func<bool> condition, float seconds)
	{
		for (float waited = 0; waited < seconds && !condition(); waited += 0.1f) {
			Do("wait 0.1");
		}
		return condition();
	}

	protected static GameController Game { get { return GameScene.gameController; } }
	protected static HiddenVars Vars { get { return GameManager.instance.gameVars; } }
	protected static Powers Powers { get { return Game.powers; } }

	protected static bool Shown(string menu)
	{
		return GameScene.menus[menu].activeInHierarchy;
	}

	/// <summary>
	/// Past the intro, a new game, and the time ramp and camera easing done.
	/// </summary>
	protected static void StartRun()
	{
		Do("wait 10", "click NewGame", "wait 4");
	}

	protected static float Health(GameObject target)
	{
		return target.GetComponent<HealthManager>().healthVars.GetFloat("health");
	}

	protected static GameObject[] Tagged(string tag)
	{
		return GameObject.FindGameObjectsWithTag(tag);
	}

	protected static FieldController ActiveField()
	{
		return new[] { Game.fieldOfAstreoids, Game.fieldOfCrystals, Game.fieldOfDebris }.First(f => f.activeSelf).GetComponent<FieldController>();
	}

	protected static void ClearObstacles()
	{
		foreach (GameObject obstacle in Tagged("Obstacle")) {
			ReusingManager.Despawn(obstacle);
		}
	}

	/// <summary>
	/// Brings the boss within reach of the ship, where it attacks.
	/// </summary>
	protected static void BossClose(float distance = 120)
	{
		Vector3 ship = Game.player.transform.position;
		Game.boss.transform.position = new Vector3(0, 0, ship.z + distance);
		// Enabled again there, as if spawned there, so its path starts at that place.
		Game.boss.SetActive(false);
		Game.boss.SetActive(true);
	}

	protected static void SpawnBoss(int type)
	{
		GameObject old = Game.boss;
		Game.SpawnBoss(type);
		ReusingManager.Despawn(old);
	}
}
