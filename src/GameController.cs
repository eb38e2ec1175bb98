/*
 * Runs one play session inside a single scene. Start either shows the start menu over a random
 * obstacle field or, when the shared GameManager holds a level above zero, starts play at once.
 * Play places the player, spawns a first wave and a boss, and starts a coroutine that keeps
 * spawning obstacles ahead of the player; NewLevel then switches obstacle and boss types. NewGame,
 * Continue and Escape write lives, level, score, power charge and music state to GameManager and
 * reload the scene, so each run begins again in Start. Menus are opened through UnityEvents, and
 * two CurrentMenu fields remember where settings and the shop return to.
 */
using System.Collections;
using Leguar.HiddenVars;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

public class GameController : MonoBehaviour
{

	public enum CurrentMenu {MAINMENU,PAUSEMENU,GAMEOVERMENU,SETTINGSMENU,}
	/// <summary>
	/// Menu that CloseSettings reopens; set to PAUSEMENU by pausing and to GAMEOVERMENU once the
	/// game-over menu appears.
	/// </summary>
	CurrentMenu returnFromSettingsMenu;
	/// <summary>
	/// Menu that CloseShop reopens; OpenSettings sets it to SETTINGSMENU and CloseSettings resets
	/// it for the main and game-over menus.
	/// </summary>
	CurrentMenu returnFromShopMenu;
	private Transform _transform;
	
	public Boundary boundary;
	public GameObject[] asteroids;
	public GameObject[] debris;
	public GameObject[] crystals;
	public float spawnDistanceInterval;
	public GameObject[] bosses;
	
	public Text scoreText;
	public GameObject finalScoreLabel;
	public GameObject finalScoreValue;
	public GameObject finalScoreValueBack;
	public GameObject highScoreLabel;
	public GameObject highScorePlayer;
	public GameObject highScorePlayerBack;
	public Image healthbarPlayer;
	public Image healthbarBoss;
		
	public Touchpad touchpad;
	public GameObject powersMenu;
	public GameObject powerSelector;
	public GameObject player;
	public Camera playerCamera;
	public Powers powers;
	
	public GameObject fieldOfAstreoids;
	public GameObject fieldOfCrystals;
	public GameObject fieldOfDebris;
	public MusicManager musicManager;
	public TimeManager timeManager;
	public RateManager rateManager;
	public LeaderboardManager leaderboardManager;
	
	/// <summary>
	/// fieldCurrent is the active obstacle field; fieldNew is the one ActivateField picked for
	/// obstacleType.
	/// </summary>
	FieldController fieldCurrent;
	FieldController fieldNew;

	public MenuFade pauseMenuFade;
	public MenuFade startMenuFade;
	
	public GameObject boss;
	public Rigidbody bossRigidbody;
	HealthManager bossHealthManager;
	
	public GameObject HUD;
	public GameObject menu;

	public Skybox skybox;
	public GameObject planes;
	public GameObject fields;

	public GameObject startMenu;
	public GameObject vhsStartup;
	public GameObject leaderboardMenu;
	public GameObject idleMenu;
	public GameObject copyright;

	public UnityEvent onPlay;
	public UnityEvent onPause;
	public UnityEvent onResume;
	public UnityEvent onGameOver;
	public UnityEvent onSettings;
	public UnityEvent onShop;

	AudioSource audioSource;
	CameraController cameraController;
	PlayerController playerController;
	HealthManager playerHealthManager;
	
	/// <summary>
	/// Values 0, 1 and 2 select asteroids, crystals and debris in ActivateField and SpawnObstacle;
	/// bossType indexes bosses.
	/// </summary>
	int obstacleType;
	int bossType;
	/// <summary>
	/// spawnDistance is the nearest z at which an obstacle may be placed, and spawnDistanceDelta is
	/// the depth of the z range past it.
	/// </summary>
	float spawnDistance;
	float spawnDistanceDelta;
	/// <summary>
	/// Z of the player at the last spawn; playerPathLenght is the distance travelled since then.
	/// </summary>
	float playerLastPosition;
	float playerPathLenght;
	
	Coroutine spawningObsacles;
	bool canContinue;

	void Start ()
	{
		cameraController = playerCamera.GetComponent<CameraController>();
		// With the "rotation" preference at 1, the stored landscape flag decides the layout
		// instead of the device sensor. Landscape swaps the ranges so x uses rangeVertical and y
		// uses rangeHorisontal, with a field of view of 35 instead of 60.
		if (PlayerPrefs.GetInt("rotation") == 1) {
			if (GameManager.instance.screenOrientationLandscape)
			{
				cameraController.SetFOWNormal(35.0f);
				boundary.xMin = -boundary.rangeVertical;
				boundary.xMax = boundary.rangeVertical;
				boundary.yMin = -boundary.rangeHorisontal;
				boundary.yMax = boundary.rangeHorisontal;
			}
			else
			{			
				cameraController.SetFOWNormal(60.0f);
				boundary.xMin = -boundary.rangeHorisontal;
				boundary.xMax = boundary.rangeHorisontal;
				boundary.yMin = -boundary.rangeVertical;
				boundary.yMax = boundary.rangeVertical;
			}
		}
		else {
			UpdateBoundaryForDeviceOrientation();
		}
		
		GameManager.instance.gameState = GameManager.GameState.MENU;
		_transform = transform;
		
		audioSource = _transform.GetComponent<AudioSource>();
		playerController = player.GetComponent<PlayerController>();
		playerHealthManager = player.GetComponent<HealthManager>();
		
		timeManager.ResetTime();
		
		returnFromSettingsMenu = CurrentMenu.MAINMENU;
		returnFromShopMenu = CurrentMenu.MAINMENU;
		
		// A level above zero means NewGame or Continue has just reloaded the scene, so play starts
		// without the menu.
		if (GameManager.instance.gameVars.GetInt("level") > 0) {
			Play ();
		} else {
		
			StartCoroutine(StartingMenu());
			
			// Random.Range with ints excludes the upper bound, so this gives 0, 1 or 2 for the
			// field shown behind the menu.
			obstacleType = Random.Range (0,3);
			ActivateField();
		}
	}
	
	/// <summary>
	/// The intro branch runs only in a scene younger than half a second. Otherwise, as when a menu
	/// is closed, only the start menu is shown again and the idle timer restarts.
	/// </summary>
	private IEnumerator StartingMenu()
	{		
		if (Time.timeSinceLevelLoad < 0.5f) {

			// Within the first 10 seconds since app start the VHS intro runs: 3.5 real seconds,
			// then music, then waiting in 1-second steps until about 8 seconds since startup.
			// Later scene loads, such as after Escape, skip it and start the music 5 seconds in.
			if (Time.realtimeSinceStartup < 10) {
				vhsStartup.SetActive(true);
				yield return new WaitForSecondsRealtime(3.5f);
				audioSource.Play();
				
				while (Time.realtimeSinceStartup < 8) {
					yield return new WaitForSecondsRealtime(1.0f);
				}
				cameraController.StartOutAnalogGlitchEffectMax();
				vhsStartup.SetActive(false);
			}
			else {
				GameSparksManager.instance.AuthenticateInSocial();
				audioSource.time = 5.0f;
				audioSource.Play();
				cameraController.StartOutAnalogGlitchEffectMaxFast();
				if (GameManager.instance.askForRate) {
					rateManager.Rate();
				}
			}
			
			skybox.enabled = true;
			planes.SetActive(true);
			fields.SetActive(true);

			startMenuFade.HideBackgrounds();
		}
		startMenu.SetActive(true);
		idleTime = 0;
	}

	/// <summary>
	/// Seconds spent on the start menu, counted by Update in scaled time; reset whenever the start
	/// menu is shown.
	/// </summary>
	float idleTime;
	public void ReturnFromIdle()
	{
		idleMenu.SetActive(false);
		leaderboardMenu.SetActive(false);
		copyright.SetActive(false);
		startMenuFade.HideBackgrounds();
		StartCoroutine(StartingMenu());
		idleTime = 0;
	}
	
	
	void Update () 
	{
		// Runs only when orientation follows the device (preference 0) and the reported
		// orientation differs from the one last applied. Face-up, face-down and unknown readings
		// are ignored here.
		if ((Input.deviceOrientation != GameManager.instance.lastOrientation) && PlayerPrefs.GetInt("rotation") == 0)
		{
			if (Input.deviceOrientation == DeviceOrientation.Portrait
				|| Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown
				|| Input.deviceOrientation == DeviceOrientation.LandscapeRight
				|| Input.deviceOrientation == DeviceOrientation.LandscapeLeft) {
					
					UpdateBoundaryForDeviceOrientation();
					
					// The game-over view keeps its wider field of view, 65 degrees above the
					// normal one.
					if (GameManager.instance.gameState == GameManager.GameState.GAMEOVER) {
						playerCamera.fieldOfView = cameraController.FOWNormal + 65.0f;
					}
					else {
						playerCamera.fieldOfView = cameraController.FOWNormal;
					}
			}
		}
		
		if (Input.GetKey (KeyCode.Escape) && GameManager.instance.gameState == GameManager.GameState.PLAYING) {
			Pause();
		}
		
		if (startMenu.activeSelf)
		{
			idleTime += Time.deltaTime;
			if (idleTime > 15 )
			{
				startMenuFade.HideMenu();
				idleMenu.SetActive(true);
				copyright.SetActive(true);
			}
		}
		
		if (player != null) {
		// The bar's x scale is the health fraction, so 25 of 100 gives 0.25.
		healthbarPlayer.transform.localScale = new Vector3(playerHealthManager.healthVars.GetFloat("health") / playerHealthManager.healthMax, 1.0f , 1.0f);
			
			// During play, holding a touch slows time, and releasing it restores time and closes
			// the power selector. Nothing here runs while the camera is easing in at the start of
			// play.
			if (!cameraController.easing && GameManager.instance.gameState == GameManager.GameState.PLAYING) {
				if (touchpad.TouchHolded()) {
					timeManager.SlowdownTime(0.5f, 0.5f);
				}
				else {
					timeManager.RestoreTime();
					HidePowers();
				}
			}
		}
		else {
			healthbarPlayer.gameObject.SetActive(false);
		}
		
		// The boss bar is read only while it is shown, since bossHealthManager is set only by
		// SpawnBoss.
		if (healthbarBoss.isActiveAndEnabled) {
		healthbarBoss.transform.localScale = new Vector3(bossHealthManager.healthVars.GetFloat("health") / bossHealthManager.healthMax, 1.0f , 1.0f);
		}
	}
	
	/// <summary>
	/// Unknown, face-up and face-down count as portrait. lastOrientation is stored in every case,
	/// so Update only reapplies the layout after a change.
	/// </summary>
	public void UpdateBoundaryForDeviceOrientation()
	{
		if (Input.deviceOrientation == DeviceOrientation.Unknown
				|| Input.deviceOrientation == DeviceOrientation.Portrait
				|| Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown
				|| Input.deviceOrientation == DeviceOrientation.FaceDown
				|| Input.deviceOrientation == DeviceOrientation.FaceUp) {
			cameraController.SetFOWNormal(60.0f);
			boundary.xMin = -boundary.rangeHorisontal;
			boundary.xMax = boundary.rangeHorisontal;
			boundary.yMin = -boundary.rangeVertical;
			boundary.yMax = boundary.rangeVertical;
			GameManager.instance.screenOrientationLandscape = false;
		}
		
		if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft
				|| Input.deviceOrientation == DeviceOrientation.LandscapeRight) {
			cameraController.SetFOWNormal(35.0f);
			boundary.xMin = -boundary.rangeVertical;
			boundary.xMax = boundary.rangeVertical;
			boundary.yMin = -boundary.rangeHorisontal;
			boundary.yMax = boundary.rangeHorisontal;
			GameManager.instance.screenOrientationLandscape = true;	
		}
		
		GameManager.instance.lastOrientation = Input.deviceOrientation;
	}
	
	/// <summary>
	/// The active field changes only when the chosen one differs. On the first call there is none
	/// yet, so the chosen one is activated. A type outside 0 to 2 leaves fieldNew as it was.
	/// </summary>
	void ActivateField()
	{
		switch (obstacleType)
		{
			case 0:
				fieldNew = fieldOfAstreoids.GetComponent<FieldController>();
				break;
			case 1:
				fieldNew = fieldOfCrystals.GetComponent<FieldController>();
				break;
			case 2:
				fieldNew = fieldOfDebris.GetComponent<FieldController>();
				break;
			default:
			break;
		}
		
		if (fieldCurrent) {
			if (fieldCurrent!=fieldNew) {
				fieldCurrent.Deactivate();
				fieldNew.Activate();
				fieldCurrent = fieldNew;
			}
		}
		else {
			fieldNew.Activate();
			fieldCurrent = fieldNew;
		}
	}
	
	/// <summary>
	/// Reached from Start after a reload. When choosing the music track, lives equal to 3 marks a
	/// fresh game rather than a continue.
	/// </summary>
	void Play () 
	{
		GameManager.instance.gameState = GameManager.GameState.PLAYING;
		Application.targetFrameRate = 60;
		musicManager.SelectTrack(GameManager.instance.gameVars.GetInt("lives") == 3);
		
		skybox.enabled = true;
		planes.SetActive(true);
		fields.SetActive(true);
		
		// Power charges saved by Continue are restored into the Powers component.
		powers.powerCharge.SetFloat("1", GameManager.instance.powerCharge.GetFloat("1"));
		powers.powerCharge.SetFloat("2", GameManager.instance.powerCharge.GetFloat("2"));
		powers.powerCharge.SetFloat("3", GameManager.instance.powerCharge.GetFloat("3"));
		
		obstacleType = GameManager.instance.obstacleType;
		// Time is frozen while the camera eases its field of view in; Update leaves time alone
		// until easing ends.
		timeManager.FreezeTime();
		cameraController.StartFieldOfViewEasing();
		ActivateField ();

		UpdateScore();
		player.transform.position = new Vector3(0.0f,-4.5f,0.0f);
		player.transform.GetComponent<Rigidbody>().velocity = new Vector3(0.0f,0.0f,0.0f);
		player.GetComponent<PlayerController>().SwitchShipModel();
		player.GetComponent<WeaponController>().StartFire();
		playerPathLenght = 0.0f;
		playerLastPosition = player.transform.position.z;
		// SpawnFirstWave overwrites spawnDistance and spawnDistanceDelta, and the spawning
		// coroutine then recomputes them.
		spawnDistance = player.transform.position.z + spawnDistanceInterval;
		spawnDistanceDelta = 100.0f;
		SpawnFirstWave();
		StartCoroutine (SpawnObstacles());
		// A boss is placed 2000 units ahead at the start of play; NewLevel later picks a different
		// one.
		bossType = Random.Range(0,3);
		SpawnBoss(bossType);
		
		touchpad.gameObject.SetActive(true);
		if (onPlay!=null) {
			onPlay.Invoke();
		}
	}
	
	/// <summary>
	/// The score text is filled before the coroutine raises onGameOver; the final score labels stay
	/// hidden until ReportScore turns them on.
	/// </summary>
	public void GameOver () 
	{
		GameManager.instance.gameState = GameManager.GameState.GAMEOVER;
		
		finalScoreValue.GetComponent<TextMesh>().text = "" + GameManager.instance.gameVars.GetInt("score");
		finalScoreValueBack.GetComponent<TextMesh>().text = "" + GameManager.instance.gameVars.GetInt("score");
		touchpad.gameObject.SetActive(false);
		cameraController.digitalGlitch.enabled = false;
		timeManager.SlowdownTime(0.0f, 3.0f);
		StartCoroutine(showGameOverMenu());
		ReportScore();
	}
	
	/// <summary>
	/// Real-time waits keep the delays running while GameOver slows the time scale: 1.5 s until the
	/// menu, then 3 s more before the frame rate drops to 30.
	/// </summary>
	IEnumerator showGameOverMenu()
	{
		yield return new WaitForSecondsRealtime (1.5f);
		returnFromSettingsMenu = CurrentMenu.GAMEOVERMENU;
		if (onGameOver!=null) {
			onGameOver.Invoke();
		}
		yield return new WaitForSecondsRealtime (3.0f);
		Application.targetFrameRate = 30;
	}
	
	/// <summary>
	/// Level 0 and cleared charges make the reloaded scene open on the start menu instead of
	/// resuming play.
	/// </summary>
	public void Escape () 
	{
		GameManager.instance.gameState = GameManager.GameState.MENU;
		GameManager.instance.gameVars.SetInt("level", 0);
		GameManager.instance.powerCharge.SetFloat("1", 0.0f);
		GameManager.instance.powerCharge.SetFloat("2", 0.0f);
		GameManager.instance.powerCharge.SetFloat("3", 0.0f);
		
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}
	
	/// <summary>
	/// Level 1 makes Start call Play after the reload. Music restarts at 0, and a random field type
	/// is stored for Play to read.
	/// </summary>
	public void NewGame () 
	{
		GameManager.instance.gameVars.SetInt("lives", 3);
		GameManager.instance.gameVars.SetInt("level", 1);
		GameManager.instance.gameVars.SetInt("score", 0);
		GameManager.instance.musicTime = 0;
		GameManager.instance.obstacleType = Random.Range(0,3);
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}
	
	/// <summary>
	/// Nothing happens if the rewarded video isn't ready.
	/// </summary>
	public void ShowRewardedAd ()
	{		
		if (Advertisement.IsReady("rewardedVideo")) {
			ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		}
	}
	
	/// <summary>
	/// Only a fully watched ad grants the continue; a skipped or failed one leaves the game-over
	/// menu as it is.
	/// </summary>
	private void HandleShowResult (ShowResult result)
	{
		switch (result) {
			case ShowResult.Finished:
				Continue();
				break;
			case ShowResult.Skipped:
				break;
			case ShowResult.Failed:
				break;
		}
	}
	
	public void TryToContinue ()
	{
		if (GameManager.instance.purchases.GetBool("RemoveAds")) {
			Continue();
		}
		else {
			ShowRewardedAd();
		}
	}
	
	/// <summary>
	/// One life is spent, and the music position, clip, power charges and obstacle type are saved
	/// to GameManager, which survives the reload. Level and score are kept, so Start resumes play
	/// on the same level.
	/// </summary>
	public void Continue ()
	{
		GameManager.instance.gameVars.SetInt("lives", GameManager.instance.gameVars.GetInt("lives") - 1);
		GameManager.instance.musicTime = audioSource.time;
		GameManager.instance.musicClip = audioSource.clip;
		GameManager.instance.powerCharge.SetFloat("1", powers.powerCharge.GetFloat("1"));
		GameManager.instance.powerCharge.SetFloat("2", powers.powerCharge.GetFloat("2"));
		GameManager.instance.powerCharge.SetFloat("3", powers.powerCharge.GetFloat("3"));
		
		GameManager.instance.obstacleType = obstacleType;
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}
	
	/// <summary>
	/// Leaving the app during play pauses the game and shows the pause menu at once with the HUD
	/// hidden. Returning calls UnPauseTime, but the state stays PAUSED until Resume.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus) {
			if (GameManager.instance.gameState == GameManager.GameState.PLAYING) {
				GameManager.instance.gameState = GameManager.GameState.PAUSED;
				timeManager.PauseTime();
				returnFromSettingsMenu = CurrentMenu.PAUSEMENU;
				if (onPause!=null) {
					onPause.Invoke();
				}
				HUD.SetActive(false);
				pauseMenuFade.ShowMenuFast();
				Application.targetFrameRate = 30;
			}
		}
		else {
			Application.targetFrameRate = 30;
			timeManager.UnPauseTime();
		}
	}
	
	/// <summary>
	/// The frame rate drops to 30 while paused; Resume raises it back to 60.
	/// </summary>
	public void Pause () 
	{
		if (cameraController.easing) {
			cameraController.easing = false;
		}
		GameManager.instance.gameState = GameManager.GameState.PAUSED;
		timeManager.SlowdownTime(0.0f, 0.5f);
		returnFromSettingsMenu = CurrentMenu.PAUSEMENU;
		pauseMenuFade.HideBackgrounds();

		if (onPause!=null) {
			onPause.Invoke();
		}
		Application.targetFrameRate = 30;
	}
	
	public void Resume () 
	{
		Application.targetFrameRate = 60;
		GameManager.instance.gameState = GameManager.GameState.PLAYING;
		Time.timeScale = 0.5f;
		timeManager.RestoreTime();
		if (onResume!=null) {
			onResume.Invoke();
		}
	}
	
	/// <summary>
	/// Settings becomes the shop's return target, so a shop opened from settings leads back there.
	/// </summary>
	public void OpenSettings ()
	{
		returnFromShopMenu = CurrentMenu.SETTINGSMENU;
		if (onSettings!=null) {
			onSettings.Invoke();
		}
	}
	
	/// <summary>
	/// Reopens the menu recorded in returnFromSettingsMenu. Returning to the main or game-over menu
	/// also makes that menu the shop's return target.
	/// </summary>
	public void CloseSettings ()
	{
		switch (returnFromSettingsMenu)
		{
			case CurrentMenu.MAINMENU:
				StartCoroutine(StartingMenu());
				returnFromShopMenu = CurrentMenu.MAINMENU;
				break;
			case CurrentMenu.PAUSEMENU:
				if (onPause!=null) {
					onPause.Invoke();
				}
				break;
			case CurrentMenu.GAMEOVERMENU:
				if (onGameOver!=null) {
					onGameOver.Invoke();
				}
				returnFromShopMenu = CurrentMenu.GAMEOVERMENU;
				break;
			default:
			break;
		}
	}
	
	public void OpenShop ()
	{
		if (onShop!=null)
		{
			onShop.Invoke();
		}
	}
	
	public void CloseShop ()
	{
		// Main, settings and game-over menus are handled, so a shop opened from any other state has
		// no return path here.
		switch (returnFromShopMenu)
		{
			case CurrentMenu.MAINMENU:
				StartCoroutine(StartingMenu());
				break;
			case CurrentMenu.SETTINGSMENU:
				if (onSettings!=null) {
					onSettings.Invoke();
				}
				break;
			case CurrentMenu.GAMEOVERMENU:
				if (onGameOver!=null) {
					onGameOver.Invoke();
				}
				break;
			default:
			break;
		}
	}
	
	/// <summary>
	/// Fills the stretch ahead of the start at once. With spawnDistanceInterval 20 the depth is 320
	/// and the loop runs for i from 0 to 15, placing 16 obstacles with z between 20 and 340. The
	/// depth then goes back to 100 for the coroutine.
	/// </summary>
	void SpawnFirstWave()
	{
		spawnDistanceDelta = spawnDistanceInterval + 300.0f;
		spawnDistance =   spawnDistanceInterval;
		for (int i = 0 ; i < (spawnDistanceDelta / spawnDistanceInterval); i++) {
			SpawnObstacle();
		}
		spawnDistanceDelta = 100.0f;
	}
	
	/// <summary>
	/// Checks every 0.1 s of scaled time while the player exists. The gap follows speed, clamped to
	/// 10..30, so movementSpeed 50 gives 25. Once the player has gone more than 25 units since the
	/// last spawn, one obstacle is placed with z between z+225 and z+325. At most one obstacle
	/// spawns per check.
	/// </summary>
	IEnumerator SpawnObstacles()
	{
		while (player)
		{
			spawnDistanceInterval = Mathf.Clamp((playerController.movementSpeed / 2), 10.0f, 30.0f);
			spawnDistance = player.transform.position.z + spawnDistanceInterval + 200.0f;
			
			playerPathLenght = player.transform.position.z - playerLastPosition;
			if (playerPathLenght > spawnDistanceInterval) {
				playerPathLenght = 0;
				playerLastPosition = player.transform.position.z;
				SpawnObstacle();
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	/// <summary>
	/// Picks a random prefab of the current type, falling back to an asteroid for any other type
	/// value. It places the prefab at random inside the boundary, with z between spawnDistance and
	/// spawnDistance plus spawnDistanceDelta.
	/// </summary>
	void SpawnObstacle()
	{
		GameObject obstacle = asteroids[Random.Range(0,asteroids.Length)];
	
		switch(obstacleType) {
			case 0:
				obstacle = asteroids[Random.Range(0,asteroids.Length)];
				break;
			case 1:
				obstacle = crystals[Random.Range(0,crystals.Length)];
				break;
			case 2:
				obstacle = debris[Random.Range(0,debris.Length)];
				break;
			default:
			break;
		}
	
		if (player!=null) {
		Vector3 spawnPosition = new Vector3(Random.Range(boundary.xMin, boundary.xMax), Random.Range(boundary.yMin, boundary.yMax), Random.Range(spawnDistance, spawnDistance+spawnDistanceDelta));
		Vector3 spawnRotationVector = Random.insideUnitSphere;
		Quaternion spawnRotation = new Quaternion(spawnRotationVector.x, spawnRotationVector.y, spawnRotationVector.z, 1);
		ReusingManager.Spawn(obstacle,spawnPosition,spawnRotation);
		}
	}
	
	/// <summary>
	/// bossTypeNum must be a valid index into bosses. The spawned boss becomes this.boss and
	/// supplies the rigidbody and the health manager read by the boss health bar.
	/// </summary>
	public void SpawnBoss(int bossTypeNum)
	{
		GameObject boss = bosses[bossTypeNum];
	
		if (player!=null) {
			Vector3 spawnPosition = new Vector3(0, 0, player.transform.position.z + 2000.0f);
			this.boss = ReusingManager.Spawn(boss,spawnPosition, Quaternion.identity);
			bossRigidbody = this.boss.GetComponent<Rigidbody>();
			bossHealthManager = this.boss.GetComponent<HealthManager>();
		}
	}
	
	/// <summary>
	/// Raises the level, which multiplies later points in AddScore. It then swaps the obstacle and
	/// boss types, each for one of the other two with equal chance; for example, asteroids (0)
	/// become crystals (1) or debris (2).
	/// </summary>
	public void NewLevel()
	{
		GameManager.instance.gameVars.SetInt("level", GameManager.instance.gameVars.GetInt("level") + 1);
		
		switch (obstacleType) {
			case 0:
				obstacleType = Random.Range(0,2) == 1 ? 1 : 2;
				break;
			case 1:
				obstacleType = Random.Range(0,2) == 1 ? 0 : 2;
				break;
			case 2:
				obstacleType = Random.Range(0,2) == 1 ? 0 : 1;
				break;
			default:
			break;
		}
		switch (bossType) {
			case 0:
				bossType = Random.Range(0,2) == 1 ? 1 : 2;
				break;
			case 1:
				bossType = Random.Range(0,2) == 1 ? 0 : 2;
				break;
			case 2:
				bossType = Random.Range(0,2) == 1 ? 0 : 1;
				break;
			default:
			break;
		}	
		
		SpawnBoss(bossType);
		ActivateField();
	}

	/// <summary>
	/// Points count only during play and are multiplied by the level, so 10 points on level 3 add
	/// 30.
	/// </summary>
	public void AddScore(int newScoreValue)
	{
		if (GameManager.instance.gameState == GameManager.GameState.PLAYING) {
			GameManager.instance.gameVars.SetInt("score", GameManager.instance.gameVars.GetInt("score") + (newScoreValue * GameManager.instance.gameVars.GetInt("level")));
			UpdateScore();
		}
	}

	public void UpdateScore()
	{
		scoreText.text = "" + GameManager.instance.gameVars.GetInt("score");
	}
	
	/// <summary>
	/// The canvas switches to overlay only while the selector is moved to the touchpad position,
	/// then returns to camera mode. Nothing happens if the selector is already open.
	/// </summary>
	public void ShowPowers()
	{
		if (!powerSelector.activeSelf) {
			powersMenu.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
			powerSelector.transform.position = new Vector3(touchpad.GetPosition().x, touchpad.GetPosition().y, 0);
			powersMenu.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
			powerSelector.GetComponent<MenuFade>().HideBackgrounds();
			powerSelector.SetActive(true);
		}
	}
	public void HidePowers()
	{
		if (powerSelector.activeSelf) {
			powerSelector.SetActive(false);
		}
	}
	
	public void ShowLeaderboard()
	{
		leaderboardManager.UpdatePlayerHighScore();
		leaderboardMenu.SetActive(true);
	}
	
	/// <summary>
	/// Closing the leaderboard returns to the start menu through StartingMenu.
	/// </summary>
	public void CloseLearedboard()
	{
		leaderboardMenu.SetActive(false);
		StartCoroutine(StartingMenu());
	}
	
	/// <summary>
	/// Anonymous players see the final score at once. Otherwise the top leaderboard entry is
	/// fetched first, and the score is submitted in its callback. If the submit succeeds, a score
	/// above the fetched one counts as a record, unlocking the achievement and showing the player's
	/// name.
	/// </summary>
	void ReportScore()
	{
		if (!GameSparksManager.instance.anonymous) {
		// The score is submitted once the leaderboard reply is in, so currentHighScore holds the
		// best score before this one; it stays 0 if that reply fails.
		double currentHighScore = 0.0f;
		
		new LeaderboardDataRequest()
			.SetLeaderboardShortCode("SCORES")
			.SetEntryCount(1)
			.Send((highScoreResponse) => {
				if (!highScoreResponse.HasErrors) {
					// With an entry count of 1, this loop reads at most the single top entry.
					foreach (LeaderboardDataResponse._LeaderboardData entry in highScoreResponse.Data) 
					{
						currentHighScore = (double)entry.JSONData["SCORE"];
					}
				} else {
					Debug.LogError("Error retrieving leaderboard data... \n "+highScoreResponse.Errors.JSON);
				}

			new LogEventRequest()
			.SetEventKey ("SUBMIT_SCORE")
			.SetEventAttribute ("SCORE", GameManager.instance.gameVars.GetInt("score"))
			.Send ((response) => {
			if (!response.HasErrors) {
					
					if (currentHighScore < GameManager.instance.gameVars.GetInt("score")) {
						GameManager.instance.achievementManager.AchievementForRecord();
						highScorePlayer.GetComponent<TextMesh>().text = Social.localUser.userName;
						highScorePlayerBack.GetComponent<TextMesh>().text = Social.localUser.userName;
						highScoreLabel.SetActive(true);
						highScorePlayer.SetActive(true);
					}

					leaderboardManager.UpdatePlayerHighScore();
				} else {
					Debug.LogError("Error posting score... \n "+response.Errors.JSON);
				}
				// The final score appears after the submit reply, whether or not it succeeded.
				finalScoreLabel.SetActive(true);
				finalScoreValue.SetActive(true);
			});
			});
		}
		else
		{
				finalScoreLabel.SetActive(true);
				finalScoreValue.SetActive(true);
		}
	}
}
