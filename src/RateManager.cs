using UnityEngine;

public class RateManager : MonoBehaviour
{
	/// <summary>
	/// Opens the game's store page and clears askForRate, so the rating is asked for once.
	/// </summary>
	public void Rate()
	{
		Application.OpenURL("market://details?id=" + Application.identifier);
		GameManager.instance.askForRate = false;
	}
}
