// The start: launches the game on the engine stand-in and feeds it typed commands, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Commands that press buttons, touch, hold keys, rotate or pause run their effect through
/// Host.Frame, and all of them read GameScene's fields, so GameScene.Launch must have run first.
/// </summary>
public static class Commands
{
	/// <summary>
	/// The last touch position, reused by touch, drag and release given without coordinates; it
	/// starts at (0, 0).
	/// </summary>
	static Vector2 touchPosition;

	public static void Main()
	{
		GameScene.Launch();
		string line;
		// Reads until input ends or a line trims to quit; quit itself is never passed to Run.
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
			Run(line);
		}
	}

	static float Number(string text)
	{
		// Invariant culture, so 0.5 parses the same on every machine; bad text throws
		// FormatException, which Run turns into a wrong-command message.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Runs one command; a wrong one says so and nothing else happens.
	/// </summary>
	public static void Run(string line)
	{
		// Splits on spaces and drops empty entries, so repeated spaces do no harm and a blank line
		// does nothing.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		}
		try {
			switch (words[0]) {
				case "wait":
					Host.Run(Number(words[1]));
					break;
				case "click":
					Click(words[1]);
					break;
				case "touch":
				case "drag":
				case "release":
					// Coordinates count only when both are given: touch 5 has two words, so it
					// falls back to touchPosition and the 5 is ignored.
					Touch(words[0], words.Length > 2 ? new Vector2(Number(words[1]), Number(words[2])) : touchPosition);
					break;
				case "key":
					// Enum.Parse is case-sensitive and throws ArgumentException on an unknown
					// name; the key is held and then one frame runs.
					Host.HoldKey(Enum.Parse<KeyCode>(words[1]));
					Host.Frame();
					break;
				case "rotate":
					Host.SetOrientation(Enum.Parse<DeviceOrientation>(words[1]));
					Host.Frame();
					break;
				case "background":
				case "foreground":
					Host.SetApplicationPaused(words[0] == "background");
					Host.Frame();
					break;
				case "pref":
					int whole;
					// A value that parses as an int is stored as an int, any other as a float: 3
					// goes to SetInt, 3.5 to SetFloat, and abc throws FormatException in Number.
					if (int.TryParse(words[2], out whole)) {
						PlayerPrefs.SetInt(words[1], whole);
					} else {
						PlayerPrefs.SetFloat(words[1], Number(words[2]));
					}
					break;
				case "login":
					Social.deviceAccount = words[1];
					break;
				case "screen":
					Console.Write(Screen());
					break;
				default:
					Console.WriteLine("Unknown command: " + line);
					break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
			Console.WriteLine("Wrong command: " + line);
		}
	}

	static void Click(string name)
	{
		foreach (Button button in GameScene.buttons) {
			// The Unity bool test skips destroyed buttons; the first match in creation order is
			// clicked and the search stops there.
			if (button && button.name == name && button.gameObject.activeInHierarchy && button.interactable) {
				// The click is handed to Host.Frame rather than invoked at once.
				Host.Frame(() => button.onClick.Invoke());
				return;
			}
		}
		Console.WriteLine("No button " + name + " to click here.");
	}

	static void Touch(string kind, Vector2 position)
	{
		Touchpad touchpad = GameScene.touchpad;
		if (!touchpad || !touchpad.gameObject.activeInHierarchy) {
			Console.WriteLine("The touchpad is not there.");
			return;
		}
		// Stored before the frame, so a later drag or release without coordinates repeats this
		// point.
		touchPosition = position;
		PointerEventData data = new PointerEventData { position = position, pointerId = 0 };
		Host.Frame(() => {
			if (kind == "touch") {
				touchpad.OnPointerDown(data);
			} else if (kind == "drag") {
				touchpad.OnDrag(data);
			} else {
				touchpad.OnPointerUp(data);
			}
		});
	}

	/// <summary>
	/// What a player would see: menus, visible texts, health bars, sounds and the run's state.
	/// </summary>
	public static string Screen()
	{
		StringBuilder screen = new StringBuilder();
		List<string> shown = new List<string>();
		// Menus appear in dictionary order, and only those active in the hierarchy.
		foreach (KeyValuePair<string, GameObject> menu in GameScene.menus) {
			if (menu.Value && menu.Value.activeInHierarchy) {
				shown.Add(menu.Key);
			}
		}
		screen.AppendLine("Menus: " + string.Join(", ", shown));
		if (GameScene.shop.ships.activeInHierarchy) {
			foreach (Transform ship in GameScene.shop.ships.transform) {
				if (ship.gameObject.activeSelf) {
					screen.AppendLine("Shop ship: " + ship.name);
				}
			}
		}

		shown.Clear();
		foreach (Component label in GameScene.labels) {
			Text text = label as Text;
			TextMesh mesh = label as TextMesh;
			string content = text ? text.text : mesh.text;
			float alpha = text ? text.color.a : mesh.color.a;
			// A label is listed only if it exists, is active in the hierarchy, is not fully
			// transparent and has text.
			if (label && label.gameObject.activeInHierarchy && alpha > 0 && !string.IsNullOrEmpty(content)) {
				shown.Add(label.name + ": " + content);
			}
		}
		screen.AppendLine("Texts: " + string.Join(" | ", shown));

		GameController game = GameScene.gameController;
		string bars = game.healthbarPlayer.gameObject.activeInHierarchy ? "player " + Bar(game.healthbarPlayer) : "player none";
		if (game.healthbarBoss.gameObject.activeInHierarchy) {
			bars += ", boss " + Bar(game.healthbarBoss);
		}
		screen.AppendLine("Health bars: " + bars);

		shown.Clear();
		if (AudioManager.instance) {
			foreach (AudioSource source in AudioManager.instance.GetComponents<AudioSource>()) {
				if (source.isPlaying) {
					shown.Add(source.clip.name + " (pitch " + source.pitch.ToString("0.00", CultureInfo.InvariantCulture) + ")");
				}
			}
		}
		AudioSource music = game.GetComponent<AudioSource>();
		string playing = music.isPlaying ? music.clip.name + " at " + music.time.ToString("0.0", CultureInfo.InvariantCulture) + " s" : "none";
		screen.AppendLine("Sounds: " + string.Join(", ", shown) + "; music " + playing);

		GameManager manager = GameManager.instance;
		Powers powers = game.powers;
		string boss = "none";
		if (game.boss) {
			HealthManager health = game.boss.GetComponent<HealthManager>();
			// The distance is the boss's z minus the player's z, or its z alone when there is no
			// player, rounded to a whole number.
			boss = game.boss.name + " at " + (game.boss.transform.position.z - (game.player ? game.player.transform.position.z : 0)).ToString("0", CultureInfo.InvariantCulture)
				+ " health " + health.healthVars.GetFloat("health").ToString("0", CultureInfo.InvariantCulture)
				+ (game.boss.GetComponent<BossController>().atacking ? " attacking" : "")
				+ (game.boss.GetComponent<BossController>().atackingPhaseTwo ? " in phase two" : "")
				+ ", enemy shots " + GameObject.FindGameObjectsWithTag("EnemyProjectile").Length;
		}
		screen.AppendLine(string.Format(CultureInfo.InvariantCulture,
			"State: {0}, level {1}, lives {2}, score {3}, time scale {4:0.00}, field of view {5:0.0}, charges {6:0.00}/{7:0.00}/{8:0.00}{9}, ship {10}, boss {11}",
			manager.gameState, manager.gameVars.GetInt("level"), manager.gameVars.GetInt("lives"), manager.gameVars.GetInt("score"),
			Time.timeScale, GameScene.playerCamera.fieldOfView,
			powers.powerCharge.GetFloat("1"), powers.powerCharge.GetFloat("2"), powers.powerCharge.GetFloat("3"),
			powers.power2Active ? ", power 2 active" : "",
			manager.gameVars.GetInt("currentShip") + (game.player ? " at x " + game.player.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture)
				+ " y " + game.player.transform.position.y.ToString("0.0", CultureInfo.InvariantCulture) : ""), boss));
		return screen.ToString();
	}

	static string Bar(Image bar)
	{
		// A bar's fill is its x scale, written with two decimals: 0.5 shows as 0.50.
		return bar.transform.localScale.x.ToString("0.00", CultureInfo.InvariantCulture);
	}
}
