/*
 * Checks the camera side of play: the field-of-view ease at the start of a run, slowed time and
 * effects while the touchpad is held, the boundary and view swap when the device turns, and every
 * effect switched on for a shared screenshot. Steps go through Do commands such as click, touch,
 * release, rotate and pref. The asserts read the camera, its effect components, Time.timeScale and
 * the audio sources' pitch.
 */
using EasyMobile;
using Kino;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class CameraTests : SceneTest
{
	static CameraController CameraController { get { return Game.playerCamera.GetComponent<CameraController>(); } }

	[Fact]
	public void NewGameEasesTheFieldOfViewInAndPauseStopsIt()
	{
		// Ten seconds on the menu, then a new run. At 0.2 s the view is still above 70 and easing;
		// by 4 s later it rests at 60, within one decimal place.
		Do("wait 10", "click NewGame", "wait 0.2");
		Assert.True(CameraController.easing);
		Assert.True(Game.playerCamera.fieldOfView > 70);
		Do("wait 4");
		Assert.False(CameraController.easing);
		Assert.Equal(60, Game.playerCamera.fieldOfView, 1);

		// A pause 0.3 s into a fresh run must stop the ease. A second later the view must round to
		// 60, not sit midway.
		Do("click Pause", "click MainMenu", "wait 1", "click NewGame", "wait 0.3");
		Assert.True(CameraController.easing);
		Do("click Pause");
		Assert.False(CameraController.easing);
		Do("wait 1");
		Assert.Equal(60, Game.playerCamera.fieldOfView, 0);
	}

	[Fact]
	public void HoldingTheTouchpadSlowsTimeAndShowsTheSelectorUntilRelease()
	{
		StartRun();
		// Held for 1.5 s at screen point (100, 200): time runs at half speed, the selector sits on
		// that point, and the game's and AudioManager's sources all play at pitch 0.5.
		Do("touch 100 200", "wait 1.5");
		Assert.Equal(0.5f, Time.timeScale, 2);
		Assert.True(CameraController.digitalGlitch.enabled);
		Assert.True(Game.playerCamera.fieldOfView < 55);
		Assert.True(Game.playerCamera.GetComponent<VignetteAndChromaticAberration>().chromaticAberration < -2.5f);
		Assert.True(Game.powerSelector.activeSelf);
		Assert.Equal(new Vector3(100, 200, 0), Game.powerSelector.transform.position);
		Assert.Equal(0.5f, Game.GetComponent<AudioSource>().pitch, 2);
		Assert.All(AudioManager.instance.GetComponents<AudioSource>(), sound => Assert.Equal(0.5f, sound.pitch, 2));

		// After release and 4 s, every change is undone: time scale 1, glitch off, selector
		// hidden, view 60 and every pitch 1.
		Do("release", "wait 4");
		Assert.Equal(1, Time.timeScale);
		Assert.False(CameraController.digitalGlitch.enabled);
		Assert.False(Game.powerSelector.activeSelf);
		Assert.Equal(60, Game.playerCamera.fieldOfView, 1);
		Assert.All(AudioManager.instance.GetComponents<AudioSource>(), sound => Assert.Equal(1, sound.pitch));
	}

	[Fact]
	public void RotatingSwapsTheBoundaryAndFieldOfViewUnlessLocked()
	{
		StartRun();
		// In landscape, the view narrows to 35 and the boundary's axes swap, so xMax takes the
		// vertical range and yMin the negative horizontal one.
		Do("rotate LandscapeLeft");
		Assert.Equal(35, Game.playerCamera.fieldOfView);
		Assert.Equal(Game.boundary.rangeVertical, Game.boundary.xMax);
		Assert.Equal(-Game.boundary.rangeHorisontal, Game.boundary.yMin);
		// FaceUp keeps the landscape settings rather than returning to portrait.
		Do("rotate FaceUp");
		Assert.Equal(35, Game.playerCamera.fieldOfView);
		Do("rotate Portrait");
		Assert.Equal(60, Game.playerCamera.fieldOfView);
		Assert.Equal(Game.boundary.rangeHorisontal, Game.boundary.xMax);

		// With the rotation preference set to 1, turning to landscape must leave the portrait view
		// and boundary in place.
		Do("pref rotation 1", "rotate LandscapeRight");
		Assert.Equal(60, Game.playerCamera.fieldOfView);
		Assert.Equal(Game.boundary.rangeHorisontal, Game.boundary.xMax);
	}

	[Fact]
	public void SharingTurnsEveryEffectOnForTheShotAndPutsThemBack()
	{
		Do("login Ann", "wait 10");
		GameObject cameraObject = Game.playerCamera.gameObject;
		AnalogGlitch analog = cameraObject.GetComponent<AnalogGlitch>();
		DigitalGlitch digital = cameraObject.GetComponent<DigitalGlitch>();
		VignetteAndChromaticAberration vignette = cameraObject.GetComponent<VignetteAndChromaticAberration>();
		analog.enabled = false;
		bool[] atShare = null;
		MobileNativeShare.opened = message => atShare = new[] { message.Contains("#indiegame"), !GameScene.share.menu.activeSelf,
			Game.copyright.activeSelf, analog.enabled && digital.enabled && vignette.enabled };
		Do("click ShareScreenshot");
		Assert.Equal(new[] { true, true, true, true }, atShare);

		// After the share, analog is back off as the test left it and the share menu is shown
		// again; the achievement is reported at 100 for the player logged in at the start.
		Assert.False(analog.enabled);
		Assert.False(digital.enabled);
		Assert.True(vignette.enabled);
		Assert.True(GameScene.share.menu.activeSelf);
		Assert.False(Game.copyright.activeSelf);
		Assert.Equal(100, Social.reportedProgress["Ann"][GPGSIds.achievement_andromeda_star]);
	}
}
