/*
 * Holds the state shared across scene reloads: one instance persists with DontDestroyOnLoad and is
 * reached through the static instance field. GameController stores lives, level, score, power
 * charges, obstacle type and music position here before reloading its scene, then reads them back
 * in Start.
 */
using UnityEngine;
using Leguar.HiddenVars;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Set by the first Awake; any later copy destroys its own object.
	/// </summary>
	public static GameManager instance = null;
    public AchievementManager achievementManager;

	public enum GameState {
		MENU,
		PLAYING,
		PAUSED,
		GAMEOVER
		}

	public GameState gameState;
	public HiddenVars gameVars;
	public HiddenVars powerCharge;
	public HiddenVars purchases;
	public int obstacleType;
	public AudioClip musicClip;
	public float musicTime;
	public bool askForRate;
	public bool screenOrientationLocked;
	public bool screenOrientationLandscape;
	public DeviceOrientation lastOrientation;

	void Awake ()
	{
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy (gameObject);
		
		DontDestroyOnLoad(gameObject);
		
		Application.targetFrameRate = 30;
		
		gameVars = new HiddenVars();
		gameVars.SetInt("level", 0);
		gameVars.SetInt("score", 0);
		gameVars.SetInt("lives", 0);
		gameVars.SetInt("currentShip", 0);
		gameVars.SetBool("dailyBonus", false);
		
		powerCharge = new HiddenVars();
		powerCharge.SetFloat("1", 0.0f);
		powerCharge.SetFloat("2", 0.0f);
		powerCharge.SetFloat("3", 0.0f);
		
		purchases = new HiddenVars();
		purchases.SetBool("RemoveAds", false);
		purchases.SetBool("Testarossa", false);
		purchases.SetBool("UFO", false);
		purchases.SetBool("XWing", false);
	}
}
