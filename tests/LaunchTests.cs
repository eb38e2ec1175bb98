/*
 * Exercises the app from launch through scripted command steps and checks the resulting scene
 * state: the intro handing over to the start menu, a signed-in player returning from a run, and
 * the first seconds of a new game. Each test only reads state after its steps, so the waits set
 * the timing being checked.
 */
using UnityEngine;
using Xunit;

public class LaunchTests : SceneTest
{
	[Fact]
	public void AppStartsWithTheIntroThenTheStartMenu()
	{
		Do("wait 1");
		// One second in, the intro is still up and the start menu is hidden.
		Assert.True(Game.vhsStartup.activeSelf);
		Assert.False(Shown("StartMenu"));
		// By ten seconds in total the intro has ended, and the menu, field and skybox are live.
		Do("wait 9");
		Assert.False(Game.vhsStartup.activeSelf);
		Assert.True(Shown("StartMenu"));
		Assert.True(Game.fields.activeSelf);
		Assert.True(Game.skybox.enabled);
		Assert.Equal(GameManager.GameState.MENU, GameManager.instance.gameState);
		// Reloads must not leave a second GameManager behind.
		Assert.Single(Object.FindObjectsOfType<GameManager>());
	}

	[Fact]
	public void LaterLoadSignsInPlaysTheFastGlitchAndAsksForRating()
	{
		Do("login Ann", "wait 10", "click NewGame", "wait 1", "click Pause", "click MainMenu", "wait 0.5");
		Assert.False(Game.vhsStartup.activeSelf);
		Assert.True(Shown("StartMenu"));
		// Returning to the menu after a run clears the rating request.
		Assert.False(GameManager.instance.askForRate);
		Assert.False(GameSparksManager.instance.anonymous);
		Assert.True(Game.playerCamera.GetComponent<Kino.AnalogGlitch>().scanLineJitter > 0);
		Assert.Single(Object.FindObjectsOfType<GameManager>());
		Do("click NewGame", "wait 1", "click Pause", "click MainMenu", "wait 0.5");
		// Split returns one more piece than there are matches, so 2 means the logged URL was
		// opened exactly once over both returns to the menu.
		Assert.Equal(2, log.ToString().Split("OpenURL: market://details?id=com.example.game").Length);
	}

	[Fact]
	public void NewGamePlaysWithThreeLivesAtLevelOne()
	{
		Do("pref musicVolume 1", "wait 10", "click NewGame", "wait 0.2");
		Assert.Equal(GameManager.GameState.PLAYING, GameManager.instance.gameState);
		Assert.Equal(3, Vars.GetInt("lives"));
		Assert.Equal(1, Vars.GetInt("level"));
		Assert.Equal("0", Game.scoreText.text);
		// Right after NewGame, time still runs below 0.2 speed.
		Assert.True(Time.timeScale < 0.2f);
		Do("wait 4");
		Assert.True(Shown("HUD"));
		Assert.True(Game.GetComponent<AudioSource>().isPlaying);
		Assert.NotEqual("", Game.musicManager.musicInfoController.artistMesh.text);
		Assert.True(Game.musicManager.musicInfoController.artistMesh.color.a > 0);
		Assert.True(Tagged("Obstacle").Length > 10);
		// The boss starts between 1800 and 2000 units ahead of the ship on z.
		Assert.InRange(Game.boss.transform.position.z - Game.player.transform.position.z, 1800, 2000);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Game.player.transform.position.z > 50);
		Assert.True(Tagged("PlayerProjectile").Length > 0);
	}
}
