// The engine's part: builds the game's scene (build index 0) in code from the real classes, as
// the scene file would, and keeps the objects that the commands and tests reach.
using System.Collections.Generic;
using System.Reflection;
using Kino;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Holds the objects of the last Build in static fields so Commands can reach them. Build recreates
/// the menus, buttons and labels collections first, so every helper that fills them works only
/// after that point.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// Clip names in the order Build hands them to AudioManager.clips, so clip i of the manager
	/// carries the name at index i here; reordering this array reorders the clips.
	/// </summary>
	public static readonly string[] Sounds = {
		"player_hit", "player_shot", "boss_block_spawn", "boss_mine_spawn", "boss_mine_launch",
		"boss_laser_charging", "boss_laser_shooting", "button"
	};

	// The objects of the scene built last.
	public static GameController gameController;
	public static GameObject player;
	public static Camera playerCamera;
	public static Touchpad touchpad;
	public static ShopController shop;
	public static LeaderboardManager leaderboard;
	public static ShareManager share;
	public static DailyPowerup daily;
	/// <summary>
	/// Menus by object name, filled by MakeMenu and by Build for the HUD; Show and Screen look
	/// names up here, and a name that is not a key makes Show throw KeyNotFoundException.
	/// </summary>
	public static Dictionary<string, GameObject> menus;
	/// <summary>
	/// Every button MakeButton made, in creation order; Click takes the first live, active,
	/// interactable one with the wanted name, so buttons of the same name in several menus are told
	/// apart only by which menu is showing.
	/// </summary>
	public static List<Button> buttons;
	/// <summary>
	/// Text and TextMesh components from MakeText and MakeTextMesh, kept as Component so Screen can
	/// test each entry for either type.
	/// </summary>
	public static List<Component> labels;

	/// <summary>
	/// Registers the builder and loads the scene, as the player does at launch.
	/// </summary>
	public static void Launch()
	{
		// The identifier and the price strings of the four shop products are set before the scene
		// is registered and started, so they are already in place when the scene's components
		// start.
		Application.identifier = "com.example.game";
		StandardPurchasingModule.prices[ShopController.kProductIDRemoveAds] = "1.99 $";
		StandardPurchasingModule.prices[ShopController.kProductIDShipSkinTestarossa] = "0.99 $";
		StandardPurchasingModule.prices[ShopController.kProductIDShipSkinUFO] = "0.99 $";
		StandardPurchasingModule.prices[ShopController.kProductIDShipSkinXWing] = "0.99 $";
		// Build is registered under index 0 before Host.Start(0) asks for that index.
		Host.RegisterScene(0, Build);
		Host.Start(0);
	}

	/// <summary>
	/// Every object of the scene goes through here. SetParent with false keeps the new object's
	/// local position, rotation and scale rather than its world ones. Activation is applied last
	/// and callers add components after the return, so components added to an inactive object do
	/// not run Awake until it is activated.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, bool active = true, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.SetParent(parent, false);
		}
		if (tag != null) {
			go.tag = tag;
		}
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Returns its argument after Host.MarkPrefab, so a prefab can be marked inline, as in return
	/// Prefab(trail).
	/// </summary>
	static GameObject Prefab(GameObject go)
	{
		Host.MarkPrefab(go);
		return go;
	}

	/// <summary>
	/// Registers the label in labels so Screen can report it; the default empty text keeps the
	/// label out of Screen's list until something writes to it.
	/// </summary>
	static Text MakeText(string name, Transform parent, string text = "")
	{
		Text label = Make(name, parent).AddComponent<Text>();
		label.text = text;
		labels.Add(label);
		return label;
	}

	/// <summary>
	/// As MakeText but for a TextMesh, with an activation flag that Make applies before the
	/// component is added.
	/// </summary>
	static TextMesh MakeTextMesh(string name, Transform parent, string text = "", bool active = true)
	{
		TextMesh mesh = Make(name, parent, active).AddComponent<TextMesh>();
		mesh.text = text;
		labels.Add(mesh);
		return mesh;
	}

	/// <summary>
	/// ButtonPress.OnPressed is subscribed before the given actions, and onClick calls its
	/// listeners in the order they were added, so it always runs first and the actions follow in
	/// argument order; with no actions the button only runs ButtonPress.
	/// </summary>
	static Button MakeButton(string name, Transform parent, params UnityAction[] actions)
	{
		GameObject go = Make(name, parent);
		Button button = go.AddComponent<Button>();
		ButtonPress press = go.AddComponent<ButtonPress>();
		button.onClick.AddListener(press.OnPressed);
		foreach (UnityAction action in actions) {
			button.onClick.AddListener(action);
		}
		buttons.Add(button);
		return button;
	}

	/// <summary>
	/// A menu starts inactive and is stored in menus under its object name, replacing any earlier
	/// entry of that name; its MenuFade gets one background image, one front image and one title
	/// label, each on its own child.
	/// </summary>
	static MenuFade MakeMenu(string name, Transform parent, string title)
	{
		GameObject go = Make(name, parent, false);
		menus[name] = go;
		MenuFade fade = go.AddComponent<MenuFade>();
		fade.backgrounds = new[] { Make("Background", go.transform).AddComponent<Image>() };
		fade.fronts = new[] { Make("Front", go.transform).AddComponent<Image>() };
		fade.texts = new[] { MakeText("Title", go.transform, title) };
		return fade;
	}

	/// <summary>
	/// Hides first and shows last, so a name given in both places ends up active; a null shown only
	/// hides. Each name must be a key of menus, otherwise the lookup throws.
	/// </summary>
	static void Show(string shown, params string[] hidden)
	{
		foreach (string name in hidden) {
			menus[name].SetActive(false);
		}
		if (shown != null) {
			menus[shown].SetActive(true);
		}
	}

	/// <summary>
	/// Copies the three values into a new HealthManager and returns it so callers can set more, as
	/// the laser does with invincible.
	/// </summary>
	static HealthManager Health(GameObject go, float healthMax, float damage, int score)
	{
		HealthManager health = go.AddComponent<HealthManager>();
		health.healthMax = healthMax;
		health.damage = damage;
		health.score = score;
		return health;
	}

	/// <summary>
	/// Both components are present from the start but switched off.
	/// </summary>
	static void Targetable(GameObject go)
	{
		go.AddComponent<Locked>().enabled = false;
		go.AddComponent<DestroyedByPlayer>().enabled = false;
	}

	/// <summary>
	/// A particle object with TrailRemover, marked as prefab; missiles and mines each get their
	/// own.
	/// </summary>
	static GameObject Trail(string name)
	{
		GameObject trail = Make(name);
		trail.AddComponent<ParticleSystem>();
		trail.AddComponent<TrailRemover>();
		return Prefab(trail);
	}

	/// <summary>
	/// Obstacles share the tag, a mesh collider, a body, health 3, damage 8, score 10 and the two
	/// disabled target components; only the uniform scale differs, so Obstacle("Asteroid", 5) gives
	/// a scale of (5, 5, 5).
	/// </summary>
	static GameObject Obstacle(string name, float scale)
	{
		GameObject obstacle = Make(name, null, true, "Obstacle");
		obstacle.transform.localScale = Vector3.one * scale;
		obstacle.AddComponent<MeshCollider>();
		obstacle.AddComponent<Rigidbody>();
		Health(obstacle, 3, 8, 10);
		Targetable(obstacle);
		return Prefab(obstacle);
	}

	/// <summary>
	/// A boss of shape T, whose attacks the controller's events call.
	/// </summary>
	static T Boss<T>(string name, float healthMax, out BossController controller) where T : MonoBehaviour
	{
		// Every boss gets the Boss tag, a 10-unit box collider, a body with drag 1, damage 10 and
		// score 100; only healthMax comes from the caller.
		GameObject boss = Make(name, null, true, "Boss");
		boss.AddComponent<BoxCollider>().size = Vector3.one * 10;
		boss.AddComponent<Rigidbody>().drag = 1;
		Health(boss, healthMax, 10, 100);
		Targetable(boss);
		controller = boss.AddComponent<BossController>();
		// The Render child is where Build parents each boss's meshes and cubes.
		controller.mainRender = Make("Render", boss.transform);
		T shape = boss.AddComponent<T>();
		// The two arrays pair by index: onAtack calls StartAtack, onNextPhase calls SuperAtack and
		// onStopAtack calls StopAtack on the shape.
		UnityEvent[] events = { controller.onAtack, controller.onNextPhase, controller.onStopAtack };
		string[] attacks = { "StartAtack", "SuperAtack", "StopAtack" };
		for (int i = 0; i < events.Length; i++) {
			// CreateDelegate looks the method up on the shape by exact, case-sensitive name and
			// needs it to take no arguments and return void to match UnityAction; a T without such
			// a method makes Build throw ArgumentException here.
			events[i].AddListener((UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), shape, attacks[i]));
		}
		return shape;
	}

	/// <summary>
	/// A particle system with particles scattered within range of its origin, drifting at up to
	/// the given speed.
	/// </summary>
	static ParticleSystem Scatter(GameObject go, int count, float range, float drift = 0)
	{
		// Emits count particles at once and then overwrites their positions and velocities, so the
		// system starts full instead of filling over time.
		ParticleSystem particles = go.AddComponent<ParticleSystem>();
		particles.Emit(count);
		ParticleSystem.Particle[] list = new ParticleSystem.Particle[count];
		particles.GetParticles(list);
		for (int i = 0; i < count; i++) {
			// Each coordinate is drawn separately between -range and range, so particles fill a
			// cube of side 2 * range around the origin: with range 100 they spread from -100 to
			// 100 on every axis.
			list[i].position = new Vector3(Random.Range(-range, range), Random.Range(-range, range), Random.Range(-range, range));
			// insideUnitSphere has length at most 1, so each speed is at most drift; with the
			// default 0 every particle stands still, as the stars do.
			list[i].velocity = Random.insideUnitSphere * drift;
		}
		// Writes the changed copies back; GetParticles only fills the array.
		particles.SetParticles(list, count);
		return particles;
	}

	static FieldController Field(string name, Transform parent, Transform playerTransform)
	{
		// The field starts inactive, under a Fields parent that Build also creates inactive.
		GameObject go = Make(name, parent, false);
		// The ship flies through it; only FixedTimeParticleSystem moves it.
		ParticleSystem.MainModule main = Scatter(go, 60, 100, 2).main;
		// World space keeps emitted particles where they are while the object itself moves along
		// with the player through FollowPlayer.
		main.simulationSpace = ParticleSystemSimulationSpace.World;
		main.playOnAwake = false;
		go.AddComponent<FixedTimeParticleSystem>();
		// The distance of 100 equals the scatter range of 100 above.
		go.AddComponent<InfiniteParticleField>().distance = 100;
		go.AddComponent<FollowPlayer>().player = playerTransform.gameObject;
		FieldController field = go.AddComponent<FieldController>();
		field.player = playerTransform;
		return field;
	}

	/// <summary>
	/// The scene: loader, camera, ship, fields, boundary, game controller, UI and prefabs.
	/// </summary>
	public static void Build()
	{
		// Fresh collections on every Build, so a rebuilt scene lists only its own menus, buttons
		// and labels; every helper below writes into them.
		menus = new Dictionary<string, GameObject>();
		buttons = new List<Button>();
		labels = new List<Component>();

		// The persistent manager is made by the loader from this prefab.
		GameObject managerPrefab = Make("GameManager");
		GameManager manager = managerPrefab.AddComponent<GameManager>();
		manager.askForRate = true;
		manager.achievementManager = managerPrefab.AddComponent<AchievementManager>();
		AudioManager audioManager = managerPrefab.AddComponent<AudioManager>();
		// One clip per entry of Sounds, created in the same order, so the array lengths always
		// match.
		audioManager.clips = new AudioClip[Sounds.Length];
		for (int i = 0; i < Sounds.Length; i++) {
			audioManager.clips[i] = new AudioClip(Sounds[i], 3);
		}
		managerPrefab.AddComponent<GameSparksManager>();
		Prefab(managerPrefab);
		Make("Loader").AddComponent<Loader>().gameManager = managerPrefab;

		// Prefabs of the run.
		GameObject shot = Make("Shot", null, true, "PlayerProjectile");
		// Player shots: tagged PlayerProjectile, half scale, speed 150, lifetime 2, health 1,
		// damage 1 and no score. The missile below has damage 5 and steers through
		// MissileController with a trail.
		shot.transform.localScale = Vector3.one * 0.5f;
		shot.AddComponent<BoxCollider>();
		shot.AddComponent<Rigidbody>();
		shot.AddComponent<Move>().movementSpeed = 150;
		shot.AddComponent<DestroyByTime>().lifeTime = 2;
		Health(shot, 1, 1, 0);
		Prefab(shot);

		GameObject missile = Make("Missile", null, true, "PlayerProjectile");
		missile.AddComponent<BoxCollider>();
		Health(missile, 1, 5, 0);
		MissileController missileController = missile.AddComponent<MissileController>();
		missileController.trailPrefab = Trail("MissileTrail");
		missileController.turnSpeed = 200;
		Prefab(missile);

		// The three obstacle prefabs differ only in name and scale: 5, 4 and 3.5.
		GameObject asteroid = Obstacle("Asteroid", 5);
		GameObject crystal = Obstacle("Crystal", 4);
		GameObject debris = Obstacle("Debris", 3.5f);

		// CubePart is a target with health 5, damage 4 and score 5; CubeBlock refers to it through
		// cubePartPrefab and is itself given to BossCube as blockPrefab.
		GameObject cubePart = Make("CubePart", null, true, "Obstacle");
		cubePart.AddComponent<BoxCollider>();
		Health(cubePart, 5, 4, 5);
		Targetable(cubePart);
		Prefab(cubePart);
		GameObject cubeBlock = Make("CubeBlock");
		cubeBlock.AddComponent<Rigidbody>();
		cubeBlock.AddComponent<CubeBlockController>().cubePartPrefab = cubePart;
		Prefab(cubeBlock);

		GameObject sphereRay = Make("SphereRay", null, true, "EnemyProjectile");
		// A beam along local y: at the laser's 0.5 scale it reaches 125 from the boss.
		sphereRay.AddComponent<BoxCollider>().size = new Vector3(1, 500, 1);
		// The beam deals 2 damage and its HealthManager is marked invincible.
		Health(sphereRay, 1, 2, 0).invincible = true;
		Prefab(sphereRay);

		// Mines have health 2, damage 3, score 5 and drag 1, trail through MineTrail, and reach
		// BossPyramid as minePrefab.
		GameObject mine = Make("Mine", null, true, "EnemyProjectile");
		mine.AddComponent<BoxCollider>();
		mine.AddComponent<Rigidbody>().drag = 1;
		Health(mine, 2, 3, 5);
		mine.AddComponent<MineController>().trailPrefab = Trail("MineTrail");
		Prefab(mine);

		// One out variable serves all three bosses: each Boss call overwrites it, so each boss's
		// children under controller.mainRender are made before the next call.
		BossController controller;
		BossCube cube = Boss<BossCube>("BossCube", 100, out controller);
		cube.blockPrefab = cubeBlock;
		cube.cube1 = Make("Cube1", controller.mainRender.transform);
		cube.cube2 = Make("Cube2", controller.mainRender.transform);
		cube.cube3 = Make("Cube3", controller.mainRender.transform);
		cube.cube4 = Make("Cube4", controller.mainRender.transform);
		// Starts as an empty list.
		cube.cubes = new List<Transform>();
		// Prefab returns the same object, so bossCube is the cube boss's root.
		GameObject bossCube = Prefab(cube.gameObject);

		BossSphere sphere = Boss<BossSphere>("BossSphere", 100, out controller);
		GameObject bossSphere = sphere.gameObject;
		sphere.rayPrefab = sphereRay;
		sphere.tumble = 2;
		// The light and the charging particles sit on the boss's root, the two meshes under its
		// Render child.
		sphere.lightPoint = Make("Light", bossSphere.transform).AddComponent<Light>();
		sphere.mesh1 = Make("Mesh1", controller.mainRender.transform).AddComponent<MeshRenderer>();
		sphere.mesh2 = Make("Mesh2", controller.mainRender.transform).AddComponent<MeshRenderer>();
		sphere.laserCharging = Make("LaserCharging", bossSphere.transform).AddComponent<ParticleSystem>();
		Prefab(bossSphere);

		BossPyramid pyramid = Boss<BossPyramid>("BossPyramid", 100, out controller);
		pyramid.minePrefab = mine;
		// Four transforms under Render, paired as top and bottom points.
		pyramid.top1 = Make("Top1", controller.mainRender.transform).transform;
		pyramid.bottom1 = Make("Bottom1", controller.mainRender.transform).transform;
		pyramid.top2 = Make("Top2", controller.mainRender.transform).transform;
		pyramid.bottom2 = Make("Bottom2", controller.mainRender.transform).transform;
		GameObject bossPyramid = Prefab(pyramid.gameObject);

		// The ship with its four models and the camera behind it.
		player = Make("Player", null, true, "Player");
		// This body is shared: every ship model's trail follows it.
		Rigidbody body = player.AddComponent<Rigidbody>();
		body.drag = 1;
		PlayerController playerController = player.AddComponent<PlayerController>();
		playerController.movementSpeed = 25;
		playerController.slideSpeed = 10;
		// Four models Ship1 to Ship4, each scaled (2, 1, 2); only Ship1 starts active because the
		// flag is i == 1.
		for (int i = 1; i <= 4; i++) {
			GameObject model = Make("Ship" + i, player.transform, i == 1);
			model.transform.localScale = new Vector3(2, 1, 2);
			// GetField with one argument finds only public fields, so PlayerController needs
			// public fields shipModel1 to shipModel4 and collider1 to collider4; a missing one
			// gives null and SetValue throws NullReferenceException.
			typeof(PlayerController).GetField("shipModel" + i).SetValue(playerController, model);
			typeof(PlayerController).GetField("collider" + i).SetValue(playerController, model.AddComponent<MeshCollider>());
			GameObject trail = Make("Trail", model.transform);
			trail.AddComponent<ParticleSystem>();
			ParticlesFollow follow = trail.AddComponent<ParticlesFollow>();
			follow.followRigidbody = body;
			follow.followRate = 0.5f;
		}
		// Player health 20, damage 10, no score.
		Health(player, 20, 10, 0);
		Powers powers = player.AddComponent<Powers>();
		powers.missilePrefab = missile;
		WeaponController weapon = player.AddComponent<WeaponController>();
		weapon.shot = shot;
		weapon.shotSpawn = Make("ShotSpawn", player.transform).transform;
		// Shots leave 3 units ahead of the ship along its local z; fireRate is 0.25.
		weapon.shotSpawn.localPosition = new Vector3(0, 0, 3);
		weapon.fireRate = 0.25f;

		GameObject cameraObject = Make("Main Camera");
		// 3 up and 12 behind the origin, where the player is created.
		cameraObject.transform.position = new Vector3(0, 3, -12);
		playerCamera = cameraObject.AddComponent<Camera>();
		// Skybox and DigitalGlitch start disabled; the Skybox is later handed to the game
		// controller through GetComponent.
		cameraObject.AddComponent<Skybox>().enabled = false;
		cameraObject.AddComponent<VignetteAndChromaticAberration>().chromaticAberration = -2.5f;
		cameraObject.AddComponent<DigitalGlitch>().enabled = false;
		cameraObject.AddComponent<AnalogGlitch>();
		cameraObject.AddComponent<FieldOfViewEasing>();
		CameraController cameraController = cameraObject.AddComponent<CameraController>();
		playerController.cameraController = cameraController;

		// Surroundings.
		GameObject fields = Make("Fields", null, false);
		FieldController asteroids = Field("FieldOfAsteroids", fields.transform, player.transform);
		FieldController crystals = Field("FieldOfCrystals", fields.transform, player.transform);
		FieldController debrisField = Field("FieldOfDebris", fields.transform, player.transform);
		GameObject planes = Make("Planes", null, false);

		GameObject stars = Make("Stars");
		// 40 motionless particles within 10 of the origin on each axis, linked by
		// ParticlePlexusStars up to distance 4, with the LineRenderer of the Line prefab as its
		// template.
		Scatter(stars, 40, 10);
		ParticlePlexusStars plexus = stars.AddComponent<ParticlePlexusStars>();
		plexus.maxDistance = 4;
		GameObject line = Make("Line");
		plexus.lineRendererTemplate = line.AddComponent<LineRenderer>();
		Prefab(line);

		GameObject boundary = Make("Boundary");
		boundary.transform.position = new Vector3(0, 0, 250);
		// The box reaches 400 either way along z and 40 along x and y from its centre, so with the
		// centre at z 250 it spans z from -150 to 650.
		boundary.AddComponent<BoxCollider>().size = new Vector3(80, 80, 800);
		boundary.AddComponent<DestroyByBoundary>();
		boundary.AddComponent<FollowPlayer>().player = player;

		// User interface.
		GameObject ui = Make("UI");
		// The Menus root holds six of the menus and is handed to both ShareManager and the game
		// controller.
		GameObject menuRoot = Make("Menus", ui.transform);
		GameObject hud = Make("HUD", ui.transform, false);
		// The HUD goes into menus by hand, without MenuFade, so Show can toggle it like the other
		// menus.
		menus["HUD"] = hud;
		Text scoreText = MakeText("Score", hud.transform, "0");
		Image healthbarPlayer = Make("PlayerHealthBar", hud.transform).AddComponent<Image>();
		// The boss bar starts hidden; Screen reports it only while it is active.
		Image healthbarBoss = Make("BossHealthBar", hud.transform, false).AddComponent<Image>();
		// Active from the load on, so a bonus won at sign-in is charged before Play copies the charges.
		GameObject daily = Make("DailyPowerup", ui.transform);
		DailyPowerup dailyPowerup = daily.AddComponent<DailyPowerup>();
		// The local variable daily hides the static field of the same name, so the field needs the
		// GameScene qualifier.
		GameScene.daily = dailyPowerup;
		dailyPowerup.powerup1plane = Make("Powerup1Plane", daily.transform, false);
		dailyPowerup.powerup2plane = Make("Powerup2Plane", daily.transform, false);
		dailyPowerup.powerup3plane = Make("Powerup3Plane", daily.transform, false);
		dailyPowerup.charging = Make("Charging", daily.transform, false);
		// Charging is inactive but already holds 20 emitted particles; ParticleSeek targets the
		// player's transform.
		dailyPowerup.charging.AddComponent<ParticleSystem>().Emit(20);
		dailyPowerup.charging.AddComponent<ParticleSeek>().target = player.transform;

		MenuFade startMenu = MakeMenu("StartMenu", menuRoot.transform, "START");
		MenuFade pauseMenu = MakeMenu("PauseMenu", menuRoot.transform, "PAUSE");
		MenuFade gameOverMenu = MakeMenu("GameOverMenu", menuRoot.transform, "GAME OVER");
		MenuFade settingsMenu = MakeMenu("SettingsMenu", menuRoot.transform, "SETTINGS");
		MenuFade shopMenu = MakeMenu("ShopMenu", menuRoot.transform, "SHOP");
		MenuFade leaderboardMenu = MakeMenu("LeaderboardMenu", menuRoot.transform, "LEADERBOARD");
		// IdleMenu sits under the UI root rather than the Menus root, so its visibility does not
		// depend on menuRoot's activation.
		MenuFade idleMenu = MakeMenu("IdleMenu", ui.transform, "TOUCH TO START");
		GameObject copyright = Make("Copyright", ui.transform, false);
		MakeText("Text", copyright.transform, "Copyright");
		GameObject vhs = Make("VHS", ui.transform, false);
		MakeText("Text", vhs.transform, "PLAY >");

		// The game-over texts start inactive; the back meshes are children of their front meshes,
		// so they appear only when their parent does, although they are active themselves.
		GameObject finalScoreLabel = MakeTextMesh("FinalScoreLabel", gameOverMenu.transform, "FINAL SCORE", false).gameObject;
		TextMesh finalScoreValue = MakeTextMesh("FinalScoreValue", gameOverMenu.transform, "", false);
		TextMesh finalScoreValueBack = MakeTextMesh("FinalScoreValueBack", finalScoreValue.transform);
		TextMesh highScoreLabel = MakeTextMesh("HighScoreLabel", gameOverMenu.transform, "NEW RECORD", false);
		TextMesh highScorePlayer = MakeTextMesh("HighScorePlayer", gameOverMenu.transform, "", false);
		// TextMeshFade lives on the high score label and is given both fronts and both backs.
		TextMeshFade recordFade = highScoreLabel.gameObject.AddComponent<TextMeshFade>();
		recordFade.topMesh = highScoreLabel;
		recordFade.topBackMesh = MakeTextMesh("HighScoreLabelBack", highScoreLabel.transform, "NEW RECORD");
		recordFade.bottomMesh = highScorePlayer;
		recordFade.bottomBackMesh = MakeTextMesh("HighScorePlayerBack", highScorePlayer.transform);

		// The touchpad starts inactive; the touch commands refuse input until it is active in the
		// hierarchy.
		GameObject touchpadObject = Make("Touchpad", ui.transform, false);
		touchpad = touchpadObject.AddComponent<Touchpad>();
		GameObject powersMenu = Make("Powers", ui.transform);
		powersMenu.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
		// PowerSelector is built as a menu, so it starts inactive, is listed in menus and sits
		// under the Screen Space Camera canvas of Powers.
		GameObject powerSelector = MakeMenu("PowerSelector", powersMenu.transform, "POWERS").gameObject;

		GameObject musicInfo = Make("MusicInfo", ui.transform);
		MusicInfoController info = musicInfo.AddComponent<MusicInfoController>();
		info.artistMesh = MakeTextMesh("Artist", musicInfo.transform);
		info.artistBackMesh = MakeTextMesh("ArtistBack", musicInfo.transform);
		info.trackMesh = MakeTextMesh("Track", musicInfo.transform);
		info.trackBackMesh = MakeTextMesh("TrackBack", musicInfo.transform);

		share = ui.AddComponent<ShareManager>();
		share.cameraController = cameraController;
		share.menu = menuRoot;
		share.copyright = copyright;

		// The game controller's object: music, time, rating, purchases and leaderboard.
		GameObject controllerObject = Make("GameController", null, true, "GameController");
		AudioSource music = controllerObject.AddComponent<AudioSource>();
		// The music source starts with a clip named Intro; TimeManager later gets the same source.
		music.clip = new AudioClip("Intro");
		MusicManager musicManager = controllerObject.AddComponent<MusicManager>();
		musicManager.audioSource = music;
		musicManager.musicInfoController = info;
		// Thirteen tracks, track0 to track12, set through public fields by name as for the ship
		// models.
		for (int i = 0; i <= 12; i++) {
			typeof(MusicManager).GetField("track" + i).SetValue(musicManager, new AudioClip("Track" + i));
		}
		TimeManager timeManager = controllerObject.AddComponent<TimeManager>();
		timeManager.slowdownFactor = 0.5f;
		timeManager.slowdownLength = 1;
		timeManager.playerCamera = playerCamera;
		timeManager.audioSource = music;
		RateManager rateManager = controllerObject.AddComponent<RateManager>();
		PurchasesManager purchasesManager = controllerObject.AddComponent<PurchasesManager>();
		leaderboard = controllerObject.AddComponent<LeaderboardManager>();
		// Every public field of LeaderboardManager whose type is exactly Text gets a new label,
		// named after the field, under the leaderboard menu; fields of other types, subclasses of
		// Text included, are left alone.
		foreach (FieldInfo field in typeof(LeaderboardManager).GetFields()) {
			if (field.FieldType == typeof(Text)) {
				field.SetValue(leaderboard, MakeText(field.Name, leaderboardMenu.transform));
			}
		}

		// The shop is a component of the shop menu object, so it is activated and deactivated with
		// that menu.
		shop = shopMenu.gameObject.AddComponent<ShopController>();
		shop.purchasesManager = purchasesManager;
		shop.shipPriceText = MakeText("ShipPrice", shopMenu.transform);
		shop.removeAdsPriceText = MakeText("RemoveAdsPrice", shopMenu.transform);
		// Screen lists the active children of Ships.
		shop.ships = Make("Ships", shopMenu.transform);
		shop.shopShip1 = Make("ShopShip1", shop.ships.transform);
		shop.shopShip2 = Make("ShopShip2", shop.ships.transform);
		shop.shopShip3 = Make("ShopShip3", shop.ships.transform);
		shop.shopShip4 = Make("ShopShip4", shop.ships.transform);
		shop.playerController = playerController;

		// Created last, so its Start runs after those of TimeManager and WeaponController.
		gameController = controllerObject.AddComponent<GameController>();
		GameController game = gameController;
		timeManager.gameController = game;
		game.boundary = new Boundary { rangeHorisontal = 6, rangeVertical = 10 };
		game.asteroids = new[] { asteroid };
		game.crystals = new[] { crystal };
		game.debris = new[] { debris };
		game.spawnDistanceInterval = 20;
		// Bosses in the order cube, sphere, pyramid.
		game.bosses = new[] { bossCube, bossSphere, bossPyramid };
		game.scoreText = scoreText;
		game.finalScoreLabel = finalScoreLabel;
		game.finalScoreValue = finalScoreValue.gameObject;
		game.finalScoreValueBack = finalScoreValueBack.gameObject;
		game.highScoreLabel = highScoreLabel.gameObject;
		game.highScorePlayer = highScorePlayer.gameObject;
		game.highScorePlayerBack = recordFade.bottomBackMesh.gameObject;
		game.healthbarPlayer = healthbarPlayer;
		game.healthbarBoss = healthbarBoss;
		game.touchpad = touchpad;
		game.powersMenu = powersMenu;
		game.powerSelector = powerSelector;
		game.player = player;
		game.playerCamera = playerCamera;
		game.powers = powers;
		game.fieldOfAstreoids = asteroids.gameObject;
		game.fieldOfCrystals = crystals.gameObject;
		game.fieldOfDebris = debrisField.gameObject;
		game.musicManager = musicManager;
		game.timeManager = timeManager;
		game.rateManager = rateManager;
		game.leaderboardManager = leaderboard;
		game.pauseMenuFade = pauseMenu;
		game.startMenuFade = startMenu;
		game.HUD = hud;
		game.menu = menuRoot;
		game.skybox = cameraObject.GetComponent<Skybox>();
		game.planes = planes;
		game.fields = fields;
		game.startMenu = startMenu.gameObject;
		game.vhsStartup = vhs;
		game.leaderboardMenu = leaderboardMenu.gameObject;
		game.idleMenu = idleMenu.gameObject;
		game.copyright = copyright;

		// The menus each event shows and hides.
		game.onPlay.AddListener(() => Show("HUD", "StartMenu"));
		game.onPause.AddListener(() => Show("PauseMenu", "HUD", "SettingsMenu"));
		game.onResume.AddListener(() => Show("HUD", "PauseMenu"));
		game.onGameOver.AddListener(() => Show("GameOverMenu", "HUD", "SettingsMenu", "ShopMenu"));
		game.onSettings.AddListener(() => Show("SettingsMenu", "StartMenu", "PauseMenu", "GameOverMenu", "ShopMenu"));
		game.onShop.AddListener(() => Show("ShopMenu", "StartMenu", "SettingsMenu"));

		// Buttons, under the names the commands use.
		foreach (MenuFade menu in new[] { startMenu, gameOverMenu }) {
			MakeButton("NewGame", menu.transform, game.NewGame);
			MakeButton("Settings", menu.transform, game.OpenSettings);
		}
		// Listeners run in order: ButtonPress, then hiding the start menu, then ShowLeaderboard.
		MakeButton("Leaderboard", startMenu.transform, () => Show(null, "StartMenu"), game.ShowLeaderboard);
		MakeButton("Shop", startMenu.transform, game.OpenShop);
		MakeButton("ShareScreenshot", startMenu.transform, share.ShareScreenshot);
		MakeButton("Continue", gameOverMenu.transform, game.TryToContinue);
		MakeButton("ShareScore", gameOverMenu.transform, share.ShareScore);
		MakeButton("MainMenu", gameOverMenu.transform, game.Escape);
		MakeButton("Pause", hud.transform, game.Pause);
		MakeButton("Resume", pauseMenu.transform, game.Resume);
		// The pause menu's Settings and MainMenu buttons share names with those of the game-over
		// menu.
		MakeButton("Settings", pauseMenu.transform, game.OpenSettings);
		MakeButton("MainMenu", pauseMenu.transform, game.Escape);
		MakeButton("Shop", settingsMenu.transform, game.OpenShop);
		MakeButton("CloseSettings", settingsMenu.transform, () => Show(null, "SettingsMenu"), game.CloseSettings);
		// Closing the shop hides its ships, then hides ShopMenu, then calls CloseShop.
		MakeButton("CloseShop", shopMenu.transform, shop.HideShips, () => Show(null, "ShopMenu"), game.CloseShop);
		MakeButton("PreviousShip", shopMenu.transform, shop.PreviousShip);
		MakeButton("NextShip", shopMenu.transform, shop.NextShip);
		// The shop keeps the choose and remove-ads buttons it is given here.
		shop.chooseShipButton = MakeButton("ChooseShip", shopMenu.transform, shop.ChooseShip);
		shop.removeAdsButton = MakeButton("RemoveAds", shopMenu.transform, shop.RemoveAds);
		MakeButton("RestorePurchases", shopMenu.transform, shop.RestorePurchases);
		MakeButton("CloseLeaderboard", leaderboardMenu.transform, game.CloseLearedboard);
		MakeButton("Idle", idleMenu.transform, game.ReturnFromIdle);
		// Each power button uses its power and then hides the powers.
		MakeButton("Power1", powerSelector.transform, powers.UsePower1, game.HidePowers);
		MakeButton("Power2", powerSelector.transform, powers.UsePower2, game.HidePowers);
	}
}
