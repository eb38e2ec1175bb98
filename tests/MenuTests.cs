/*
 * Checks menu navigation and touch input during a run: the idle screen timer, pausing by key,
 * button and app backgrounding, leaving a run for the main menu, settings and shop returning to
 * whichever screen opened them, and swipe steering. Most tests first start a run with StartRun,
 * then drive clicks, keys, touches and waits through Do and assert on menus, game state and
 * Time.timeScale.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class MenuTests : SceneTest
{
	[Fact]
	public void FifteenSecondsOnTheStartMenuShowTheIdleScreenUntilTouched()
	{
		// At 22 seconds from launch the idle screen is not up yet; it is up by 24.
		Do("wait 10", "wait 12");
		Assert.False(Shown("IdleMenu"));
		Do("wait 2");
		Assert.True(Shown("IdleMenu"));
		Assert.True(Game.copyright.activeSelf);
		Assert.False(Shown("StartMenu"));
		Do("click Idle");
		Assert.True(Shown("StartMenu"));
		Assert.False(Shown("IdleMenu"));
		Assert.False(Game.copyright.activeSelf);
		// Touching the idle screen restarts its timer, so ten more seconds on the menu do not
		// bring it back.
		Do("wait 10");
		Assert.False(Shown("IdleMenu"));
	}

	[Fact]
	public void EscapeTheButtonAndTheBackgroundPauseAndResumeGoesOn()
	{
		StartRun();
		Do("key Escape", "wait 1");
		Assert.Equal(GameManager.GameState.PAUSED, GameManager.instance.gameState);
		Assert.True(Shown("PauseMenu"));
		Assert.Equal(0, Time.timeScale);
		// With timeScale at 0 the ship must not move during a further second.
		float z = Game.player.transform.position.z;
		Do("wait 1");
		Assert.Equal(z, Game.player.transform.position.z);

		// After Resume, play is back to full speed within three seconds.
		Do("click Resume", "wait 3");
		Assert.Equal(GameManager.GameState.PLAYING, GameManager.instance.gameState);
		Assert.True(Shown("HUD"));
		Assert.False(Shown("PauseMenu"));
		Assert.Equal(1, Time.timeScale);

		Do("click Pause", "wait 1");
		Assert.Equal(GameManager.GameState.PAUSED, GameManager.instance.gameState);
		// Backgrounding during play pauses the game, and coming back to the foreground keeps it
		// paused instead of resuming.
		Do("click Resume", "wait 3", "background");
		Assert.Equal(GameManager.GameState.PAUSED, GameManager.instance.gameState);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown("PauseMenu"));
		Assert.False(Shown("HUD"));
		Do("foreground", "wait 1");
		Assert.Equal(GameManager.GameState.PAUSED, GameManager.instance.gameState);
		Assert.Equal(30, Application.targetFrameRate);
	}

	[Fact]
	public void MainMenuLeavesTheRunForTheStartMenuWithChargesCleared()
	{
		StartRun();
		// Going to the main menu resets both this charge and the level to 0.
		Powers.powerCharge.SetFloat("2", 1);
		Do("click Pause", "click MainMenu", "wait 1");
		Assert.Equal(0, Vars.GetInt("level"));
		Assert.Equal(0, GameManager.instance.powerCharge.GetFloat("2"));
		Assert.Equal(GameManager.GameState.MENU, GameManager.instance.gameState);
		Assert.True(Shown("StartMenu"));
		Assert.False(Shown("HUD"));
		Assert.False(Game.touchpad.gameObject.activeSelf);
	}

	[Fact]
	public void SettingsAndShopCloseBackToWhereTheyWereOpened()
	{
		Do("wait 10", "click Settings");
		Assert.True(Shown("SettingsMenu"));
		Assert.False(Shown("StartMenu"));
		Do("click Shop");
		Assert.True(Shown("ShopMenu"));
		Do("click CloseShop");
		Assert.True(Shown("SettingsMenu"));
		Assert.False(Shown("ShopMenu"));
		Do("click CloseSettings");
		Assert.True(Shown("StartMenu"));
		Do("click Shop", "click CloseShop");
		Assert.True(Shown("StartMenu"));
		Assert.False(Shown("ShopMenu"));

		// The same Settings screen is opened from the start menu, the pause menu and the game-over
		// menu, and CloseSettings must return to each one.
		Do("click NewGame", "wait 4", "click Pause", "click Settings");
		Assert.True(Shown("SettingsMenu"));
		Do("click CloseSettings");
		Assert.True(Shown("PauseMenu"));
		Assert.False(Shown("SettingsMenu"));

		Do("click Resume", "wait 3");
		// Taking 100 health ends the run; two seconds later the game-over menu is up.
		Game.player.GetComponent<HealthManager>().ReduceHealth(100);
		Do("wait 2", "click Settings");
		Assert.True(Shown("SettingsMenu"));
		Do("click CloseSettings");
		Assert.True(Shown("GameOverMenu"));
		Assert.False(Shown("SettingsMenu"));
	}

	[Fact]
	public void ASwipeSlidesTheShipWithinTheBoundaryAndShowsItsTrailBriefly()
	{
		StartRun();
		PlayerController ship = Game.player.GetComponent<PlayerController>();
		ParticleSystem trail = ship.shipModel1.GetComponentInChildren<ParticleSystem>();
		float speed = ship.movementSpeed;
		// A second finger on the pad does not change the first one's swipe.
		Do("touch 100 100");
		// A pointer with id 1 presses down at another spot between the touch and the release of
		// the first finger.
		Host.Frame(() => Game.touchpad.OnPointerDown(new PointerEventData { position = new Vector2(400, 500), pointerId = 1 }));
		// Releasing 300 pixels to the right of the touch point swipes right, so the ship ends
		// right of x = 1 but not past the boundary.
		Do("release 400 100", "wait 0.1");
		Assert.True(Game.player.transform.position.x > 1);
		Assert.True(trail.emission.enabled);
		Do("wait 1");
		Assert.False(trail.emission.enabled);
		Assert.True(Game.player.transform.position.x <= Game.boundary.xMax);
		// After a second of play the ship moves faster than at the start, and its forward velocity
		// is above 20.
		Assert.True(ship.movementSpeed > speed);
		Assert.True(Game.player.GetComponent<Rigidbody>().velocity.z > 20);
	}
}
