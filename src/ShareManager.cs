using EasyMobile;
using System.Collections;
using UnityEngine;

public class ShareManager : MonoBehaviour
{
	public CameraController cameraController;
	public GameObject menu;
	public GameObject copyright;

	private string screenshotName = "Andromeda Overdrive Screenshot";
	private string shareMessage = string.Empty;

	public void ShareScreenshot()
	{
		shareMessage = "Check out new #indiegame #AndromedaOverdive by @GaldaTix!";
		StartCoroutine(OneStepSharing());
	}

	public void ShareScore()
	{
		shareMessage = "Can you beat my score in #AndromedaOverdrive?";
		StartCoroutine(OneStepSharing());
	}

	private IEnumerator OneStepSharing()
	{
		menu.SetActive(false);
		copyright.SetActive(true);
		cameraController.EnableAllEffects();

		yield return new WaitForEndOfFrame();

		MobileNativeShare.ShareScreenshot(screenshotName, shareMessage, string.Empty);
		// Effects, overlay and menu are restored only after the share call returns, in the reverse
		// order of the setup above.
		cameraController.RestoreAllEffects();
		copyright.SetActive(false);
		menu.SetActive(true);
		GameManager.instance.achievementManager.AchievementForShare();
	}
}
