// The start: plays the engine's part. It builds each level's objects in code, as its scene would
// hold them, runs the frame loop and passes on clicks and hits. The tests build the game through it too.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Game {
	/// <summary>
	/// The order is the build order: Start loads index 0, and Screen names the current level by its
	/// index here.
	/// </summary>
	public static readonly string[] levels = { "Splash", "Main", "MainOne", "MainTwo", "MainThree", "MainFour", "MainFive", "FirstMain" };

	// Sets the saved ints (KEY=VALUE) as a saved game holds them, then loads the splash.
	public static void Start (params string[] prefs) {
		// Saves are cleared first, so only the given pairs exist. "Vehicle=2" sets Vehicle to 2,
		// while a pair without '=' or with a non-integer value throws.
		PlayerPrefs.DeleteAll ();
		foreach (var pref in prefs.Select (p => p.Split ('=')))
			PlayerPrefs.SetInt (pref[0], int.Parse (pref[1]));
		// Both must be set before LoadLevel, which finds the name in Engine.levels and builds it
		// through Engine.build. quit is cleared so an earlier Exit does not end this run.
		Engine.levels = levels;
		Engine.build = Build;
		Engine.quit = false;
		Application.LoadLevel (0);
	}

	static void Build (string level) {
		// The splash gets only its bar, FirstMain gets an empty scene, and every other level gets
		// the same race scene.
		if (level == "Splash") {
			Part<slpashScreenBar> ("splash").bar = Part<Slider> ("bar");
		} else if (level != "FirstMain") {
			Race ();
		}
	}

	static void Race () {
		Part<TrackMove> ("road").gameObject.AddComponent<Renderer> ();
		var spawner = Part<CarSpawner> ("spawner", 6);
		spawner.maxPos = 2.5f;
		spawner.delayTimer = 1;
		// Each obstacle is a prefab named and tagged by its string, so its copies are named like
		// "Missile(Clone)". The tests pick prefabs by their index in this order.
		spawner.cars = new[] { "Enemy Car", "Enemy Truck", "dollarCar", "bigBus", "redBird", "Missile", "Stone" }.Select (tag => Prefab (tag, typeof (EnemyCarMove))).ToArray ();
		spawner.indicationSign = Prefab ("missileSign");

		var hud = Part<UIManager> ("HUD");
		// Each public GameObject field gets a new object, and each non-array UI field gets an
		// object carrying that component, all named after the field. Find and the dialogs below
		// reach them by that name, and other fields, such as the carss array, are left alone.
		foreach (var field in typeof (UIManager).GetFields ()) {
			if (field.FieldType == typeof (GameObject)) {
				field.SetValue (hud, new GameObject (field.Name));
			} else if (field.FieldType.Namespace == "UnityEngine.UI" && !field.FieldType.IsArray) {
				field.SetValue (hud, new GameObject (field.Name).AddComponent (field.FieldType));
			}
		}
		// TimerSpeed is non-public; if it were renamed, GetField would return null and this line
		// would throw.
		typeof (UIManager).GetField ("TimerSpeed", BindingFlags.Instance | BindingFlags.NonPublic).SetValue (hud, 20f);
		hud.timer.AddComponent<Image> ();
		hud.tipDialog.SetActive (false);
		// Each dialog becomes the parent of the named objects, so hiding the dialog hides them
		// too. Every name must already exist, or Find returns null and the assignment throws.
		var dialogs = new Dictionary<GameObject, string> {
			[hud.endGameDialog] = "totalDiamonds diamondRequiredText timer",
			[hud.statsDialog] = "distanceSlider totalEndCoins killCountText",
			[hud.levelCompletedDialog] = "rewardText",
			[hud.tipDialog] = "tiptext",
		};
		foreach (var dialog in dialogs) {
			foreach (var name in dialog.Value.Split (' '))
				Find (name).transform.parent = dialog.Key.transform;
		}

		var player = Part<CarController> ("player", -3, null, "Player");
		player.distanceText = Part<Text> ("distanceText");
		player.uiManager = hud;
		hud.carss = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			hud.carss[i] = Part<Transform> ("car" + (i + 1), 0, player.transform).gameObject;
			hud.carss[i].SetActive (false);
		}

		Shooter ("enemy", 1.5f, 2, 100);
		var boss = Shooter ("boss", 0, 4, 300).gameObject;
		boss.SetActive (false);
		Part<gameController> ("gameController").boss = boss;
	}

	static shootingCar Shooter (string name, float x, float y, int health) {
		var car = Part<shootingCar> (name);
		car.transform.position = new Vector3 (x, y, 0);
		car.gameObject.AddComponent<Rigidbody2D> ();
		// The turret and the health canvas are children, so they follow the car. The gun sits 1
		// below, the canvas 1 above, and the bar inside the canvas.
		car.trunk = Part<Transform> (name + " turret", 0, car.transform);
		car.bulletSpawnPos = Part<Transform> (name + " gun", -1, car.transform);
		car.CarBullet = Prefab ("BossBolt", typeof (Rigidbody2D));
		car.Explosion = Prefab ("Explosion");
		car.canvas = Part<Transform> (name + " health canvas", 1, car.transform).gameObject;
		car.healthBar = Part<Transform> (name + " health bar", 0, car.canvas.transform).gameObject;
		car.rewards = new[] { Prefab ("magnet", typeof (Rigidbody2D)), Prefab ("shield", typeof (Rigidbody2D)) };
		car.rewardCoin = Prefab ("coin", typeof (Rigidbody2D));
		car.health = health;
		car.takeDamage = 20;
		car.turnSpeed = 2;
		car.carBulletDelay = 2;
		return car;
	}

	static T Part<T> (string name, float y = 0, Transform parent = null, string tag = "Untagged") where T : Component {
		var part = new GameObject (name) { tag = tag };
		part.transform.parent = parent;
		part.transform.localPosition = new Vector3 (0, y, 0);
		// Part<Transform> returns the object's own Transform rather than adding a second one; any
		// other type is added fresh.
		return part.GetComponent<T> () ?? part.AddComponent<T> ();
	}

	// An object kept only to be copied: it stays out of the scene.
	static GameObject Prefab (string tag, params Type[] parts) {
		var prefab = new GameObject (tag) { tag = tag };
		// The constructor put the object in the scene. Taking it out keeps it from Start, Update
		// and Find, so only its Instantiate copies act.
		Engine.scene.Remove (prefab);
		foreach (var part in parts)
			prefab.AddComponent (part);
		return prefab;
	}

	public static GameObject Find (string name) => Engine.scene.FirstOrDefault (g => g.name == name);

	// wait SECONDS, click METHOD [NUMBER], hit OBJECT TAG or bump OBJECT TAG; false when it is none.
	public static bool Command (string line) {
		// Splitting into at most three words keeps spaces in a tag: "bump enemy Enemy Car" gives
		// the tag "Enemy Car".
		var words = line.Trim ().Split (' ', 3);
		var target = words.Length > 1 ? Find (words[1]) : null;
		var hud = Find ("HUD");
		var button = words.Length > 1 ? typeof (UIManager).GetMethod (words[1]) : null;
		int? number = words.Length > 2 && int.TryParse (words[2], out var n) ? n : null;
		if (words[0] == "wait" && words.Length == 2 && float.TryParse (words[1], out var seconds)) {
			// Runs 60 frames a second, rounded: wait 0.1 runs 6 frames and wait 0.02 runs 1. It
			// stops early once the game quits.
			for (int i = 0; i < Math.Round (seconds * 60) && !Engine.quit; i++)
				Engine.Frame (1 / 60f);
		} else if (words[0] == "click" && hud && button?.GetParameters ().Length == (number == null ? 0 : 1)) {
			// Reached only when UIManager has a public method of that name that takes one argument
			// when a number was given and none otherwise. A null number sends no argument.
			hud.SendMessage (words[1], number);
			Engine.Frame (1 / 60f); // the frame that shows the click's outcome, or a loaded level's first
		} else if ((words[0] == "hit" || words[0] == "bump") && words.Length == 3 && target) {
			// The other party is a new object named and tagged by the third word. A bump places it
			// 1 above the target, a hit places it at the target, and neither runs a frame.
			var other = new GameObject (words[2]) { tag = words[2] };
			other.transform.position = target.transform.position + new Vector3 (0, words[0] == "bump" ? 1 : 0, 0);
			if (words[0] == "hit") {
				target.SendMessage ("OnTriggerEnter2D", other.AddComponent<Collider2D> ());
			} else {
				target.SendMessage ("OnCollisionEnter2D", new Collision2D (other));
			}
		} else {
			return false;
		}
		return true;
	}

	public static string Screen () {
		var lines = new List<string> { $"{levels[Application.loadedLevel]}: time scale {Time.timeScale}, distance {CarController.distance:0.0}, health {CarController.health}, " +
			$"TotalCoins {PlayerPrefs.GetInt ("TotalCoins")}, diamonds {PlayerPrefs.GetInt ("diamonds")}, bossNo {PlayerPrefs.GetInt ("bossNo")}" };
		// Only active objects are listed, grouped by name: a repeated name, such as a copy's,
		// shows as a count, and a single one is described.
		foreach (var same in Engine.scene.Where (g => g.activeInHierarchy).GroupBy (g => g.name))
			lines.Add ("  " + (same.Count () > 1 ? $"{same.Key} x{same.Count ()}" : Describe (same.First ())));
		return string.Join (Environment.NewLine, lines);
	}

	static string Describe (GameObject g) {
		var line = g.name;
		if (g.GetComponent<Text> ()) line += $" \"{g.GetComponent<Text> ().text}\"";
		if (g.GetComponent<Slider> ()) line += $" value {g.GetComponent<Slider> ().value:0.00}";
		if (g.GetComponent<Image> ()) line += $" fill {g.GetComponent<Image> ().fillAmount:0.00}";
		if (g.GetComponent<Renderer> ()) line += $" offset {g.GetComponent<Renderer> ().material.mainTextureOffset}";
		if (g.GetComponent<CarController> () || g.GetComponent<shootingCar> ()) line += $" at {g.transform.position}";
		var car = g.GetComponent<shootingCar> ();
		if (car) line += $" turret {car.trunk.rotation.eulerAngles.z:0} health {car.health}";
		return line;
	}
}
