/*
 * Runs the whole game through Game's commands and Engine.Frame, then checks the scene, the statics
 * and the saved ints after each step. Every test starts from Begin, directly or through Race.
 * Begin clears the saves, resets the statics that outlive a test and seeds chance, so tests must
 * run one at a time, as the assembly attribute below sets. Objects are looked up by name in the
 * scene, which holds the loaded level's objects and their copies but no prefabs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// The game as the example joins it: Game builds the levels, the commands click and hit.
public class GameTests {
	// A fresh program: cleared saves, its statics as at launch, repeatable chance.
	static void Begin (params string[] prefs) {
		// Time scale and these speeds are statics that outlive both a level load and an earlier
		// test, so they are reset by hand before the splash loads.
		Time.timeScale = 1;
		TrackMove.Speed = EnemyCarMove.speed = 0;
		Game.Start (prefs);
		Random.InitState (7);
	}

	static void Race (params string[] prefs) {
		Begin (prefs);
		// Loads the first race level directly, skipping the splash, then runs 6 frames so every
		// behaviour has had its Start.
		Application.LoadLevel ("Main");
		Run ("wait 0.1");
	}

	static void Run (params string[] commands) {
		foreach (var command in commands)
			Assert.True (Game.Command (command), command);
	}

	// Vehicle 1 has health 100; an enemy bullet takes 30.
	static void Die () => Run ("hit player BossBolt", "hit player BossBolt", "hit player BossBolt", "hit player BossBolt");

	static void KillBoss () {
		// A destroyed boss compares equal to null, so the hits stop once it is gone, after 20 at
		// most.
		for (int i = 0; i < 20 && Get ("boss"); i++)
			Run ("hit boss Bolt");
	}

	// Runs frames, 10 s at most, until a copy of that name is in the scene.
	static void FramesUntil (string name) {
		for (int i = 0; i < 600 && Count (name) == 0; i++)
			Engine.Frame (1 / 60f);
	}

	static GameObject Get (string name) => Game.Find (name);
	static bool Shown (string name) => Get (name).activeInHierarchy;
	static string TextOf (string name) => Get (name).GetComponent<Text> ().text;
	static int Count (string name) => Engine.scene.Count (g => g.name == name);
	static int Saved (string key) => PlayerPrefs.GetInt (key);

	[Fact]
	public void SplashLoadsTheNextLevelWhenTheBarIsFull () {
		Begin ();
		// 7.5 s is 450 frames and the splash is still showing; 0.2 s more and level 1 has loaded.
		Run ("wait 7.5");
		Assert.Equal (0, Application.loadedLevel);
		Run ("wait 0.2");
		Assert.Equal (1, Application.loadedLevel);
	}

	[Fact]
	public void RoadScrollsFromTheFirstRun () {
		Race ();
		Run ("wait 1");
		Assert.Equal (TrackMove.TrackSpeed, TrackMove.Speed);
		Assert.Equal (Time.time * TrackMove.Speed, Get ("road").GetComponent<Renderer> ().material.mainTextureOffset.y);
	}

	[Fact]
	public void SpawnerPlacesObstaclesByTagChanceAndDistance () {
		Race ();
		var spawner = Get ("spawner").GetComponent<CarSpawner> ();
		var prefabs = spawner.cars;
		// With only the truck offered, none appears in 5 s; with only cars offered, 1 to 5 appear
		// in 5 s.
		spawner.cars = new[] { prefabs[1] };
		Run ("wait 5");
		Assert.Equal (0, Count ("Enemy Truck(Clone)"));
		spawner.cars = new[] { prefabs[0] };
		Run ("wait 5");
		Assert.InRange (Count ("Enemy Car(Clone)"), 1, 5);

		// At distance 200 the counter reads 600; a missile now appears at y 36, with its warning
		// sign at y 2 in the same lane, and a stone appears at y 46.
		CarController.distance = 200;
		spawner.cars = new[] { prefabs[5] };
		FramesUntil ("Missile(Clone)");
		Assert.Equal (36, Get ("Missile(Clone)").transform.position.y);
		Assert.Equal (2, Get ("missileSign(Clone)").transform.position.y);
		Assert.Equal (Get ("Missile(Clone)").transform.position.x, Get ("missileSign(Clone)").transform.position.x);
		spawner.cars = new[] { prefabs[6] };
		FramesUntil ("Stone(Clone)");
		Assert.Equal (46, Get ("Stone(Clone)").transform.position.y);
	}

	[Fact]
	public void ObstaclesMoveByTag () {
		Race ();
		var prefabs = Get ("spawner").GetComponent<CarSpawner> ().cars;
		// Copies are placed at the origin, and after 1 s their tag sets the motion: the car moves
		// 4 down, the missile 14 down, and the hand-made Bird 2 to the left.
		var car = Object.Instantiate (prefabs[0], new Vector3 (), Quaternion.identity);
		var missile = Object.Instantiate (prefabs[5], new Vector3 (), Quaternion.identity);
		var bird = new GameObject ("bird") { tag = "Bird" };
		bird.AddComponent<EnemyCarMove> ();
		Run ("wait 1");
		Assert.Equal (-4, car.transform.position.y, 2);
		Assert.Equal (-14, missile.transform.position.y, 2);
		Assert.Equal (-2, bird.transform.position.x, 2);
	}

	[Fact]
	public void RaceStartLoadsTheChosenCar () {
		Race ("Vehicle=2", "bossNo=3");
		Run ("wait 0.5");
		Assert.Equal (200, CarController.health);
		Assert.Equal (200, Saved ("car2health"));
		Assert.True (Shown ("car2"));
		Assert.False (Shown ("car1"));
		Assert.True (Shown ("tipDialog"));
		Assert.Equal ("Higher Level Bosses Have Increased Defence", TextOf ("tiptext"));

		Race ("Vehicle=0");
		Assert.Equal (1, Saved ("Vehicle"));
		Assert.True (Shown ("car1"));
		Assert.Equal (100, CarController.health);
	}

	[Fact]
	public void ScoreAndDiamondsShow () {
		Race ("diamonds=7");
		Run ("click addScore 5", "click addScore 2");
		Assert.Equal ("    7", TextOf ("scoretext"));
		Assert.Equal (" 7", TextOf ("DiamondCounter"));
	}

	[Fact]
	public void PauseStopsTimeAndResumeCountsDown () {
		Race ();
		Run ("wait 1", "click Pause", "wait 1");
		float distance = CarController.distance;
		Assert.Equal (0, Time.timeScale);
		Assert.True (Shown ("pauseDialog"));
		// At time scale 0 frames still run but deltaTime is 0, so distance stays put.
		Run ("wait 1");
		Assert.Equal (distance, CarController.distance);

		Run ("click Resume", "wait 0.5");
		Assert.False (Shown ("pauseDialog"));
		Assert.True (Shown ("count3"));
		Run ("click Pause");
		Assert.False (Shown ("pauseDialog"));
		Run ("wait 5");
		Assert.Equal (1, Time.timeScale);
		Assert.True (CarController.distance > distance);
	}

	[Fact]
	public void DeathShowsTheReviveDialogThenTheStats () {
		Race ("Vehicle=1");
		Run ("wait 1", "click addScore 3");
		Die ();
		Assert.True (CarController.isDead);
		Assert.True (Shown ("endGameDialog"));
		// Early in a run a revive costs 1 diamond. Die leaves health at -20, which is 100 minus
		// four hits of 30, and a bullet after death changes nothing.
		Assert.Equal (" 1", TextOf ("diamondRequiredText"));
		Run ("hit player BossBolt");
		Assert.Equal (-20, CarController.health);

		Run ("wait 5.1");
		Assert.False (Shown ("endGameDialog"));
		Assert.True (Shown ("statsDialog"));
		Run ("wait 10");
		Assert.Equal (CarController.distance * 3 / 1200, Get ("distanceSlider").GetComponent<Slider> ().value);
		Assert.Equal ("4", TextOf ("totalEndCoins"));
		Assert.True (int.Parse (TextOf ("killCountText")) >= 3 * CarController.distance);
		Assert.Equal (0, Time.timeScale);
	}

	[Fact]
	public void ReviveCostRisesWithDistance () {
		Race ("Vehicle=1");
		Die ();
		// Revive cost by distance: 10 costs 1, 60 costs 2, 200 costs 3, 300 costs 4 and 370 costs
		// 6 diamonds. wait 0.02 is one frame, then gameOver is sent again so the price is worked
		// out anew.
		foreach (var (distance, cost) in new[] { (10f, 1), (60f, 2), (200f, 3), (300f, 4), (370f, 6) }) {
			CarController.distance = distance;
			Run ("wait 0.02");
			Get ("HUD").SendMessage ("gameOver");
			Assert.Equal (" " + cost, TextOf ("diamondRequiredText"));
		}
	}

	[Fact]
	public void SaveMeSpendsDiamondsAndRevives () {
		Race ("Vehicle=1", "diamonds=5");
		Die ();
		Run ("click saveMe");
		// Reviving early in a run spends 1 diamond, 5 to 4, and the countdown ends with full
		// health 100.
		Assert.Equal (4, Saved ("diamonds"));
		Run ("wait 5");
		Assert.False (CarController.isDead);
		Assert.Equal (100, CarController.health);

		// Race clears the saves, so this run has 0 diamonds and saveMe only shows the error.
		Race ("Vehicle=1", "diamonds=0");
		Die ();
		Run ("click saveMe", "wait 0.5");
		Assert.True (Shown ("ErrorText"));
		Assert.Equal ("Insufficient Diamonds", TextOf ("ErrorText"));
		Assert.Equal (0, Saved ("diamonds"));
		Run ("wait 5");
		Assert.True (CarController.isDead);
	}

	[Fact]
	public void VideoRevivesForFree () {
		Race ("Vehicle=1", "diamonds=3");
		Die ();
		Run ("click watchVideo", "wait 5");
		Assert.False (CarController.isDead);
		Assert.Equal (3, Saved ("diamonds"));
	}

	[Fact]
	public void LeavingBanksTheScore () {
		Race ();
		// 40 restarts each bank 5 coins, 200 in all, and land only on the six race levels 1 to 6;
		// which levels come up depends on Begin's seed.
		var loaded = Enumerable.Range (0, 40).Select (i => {
			Run ("click addScore 5", "click restart");
			return Application.loadedLevel;
		}).Distinct ().OrderBy (level => level);
		Assert.Equal (new[] { 1, 2, 3, 4, 5, 6 }, loaded);
		Assert.Equal (200, Saved ("TotalCoins"));
		Run ("click addScore 5", "click MainMenu");
		Assert.Equal ("FirstMain", Game.levels[Application.loadedLevel]);
		Assert.Equal (205, Saved ("TotalCoins"));

		Race ();
		Run ("click addScore 5", "click Exit");
		Assert.True (Engine.quit);
		Assert.Equal (5, Saved ("TotalCoins"));

		// A game over banks the score already; a revive, a second death and a restart add only what came after.
		Race ("diamonds=5");
		Run ("click addScore 5");
		Die ();
		Run ("click saveMe", "wait 5", "click addScore 2");
		Die ();
		Run ("click restart");
		Assert.Equal (7, Saved ("TotalCoins"));
	}

	[Fact]
	public void BossComesAt1200AndPaysItsReward () {
		Race ("Vehicle=1", "bossNo=1");
		// 399 reads 1197 on the counter, just under the 1200 at which gameController shows the
		// boss; the boss appears within the next 0.5 s.
		CarController.distance = 399;
		Run ("wait 0.1");
		Assert.False (Shown ("boss"));
		Run ("wait 0.5");
		Assert.True (Shown ("boss"));
		KillBoss ();
		// The level-completed dialog appears between 1.9 and 2.1 s after the kill. It pays 400 for
		// boss 1 and raises bossNo to 2.
		Run ("wait 1.9");
		Assert.False (Shown ("levelCompletedDialog"));
		Run ("wait 0.2");
		Assert.True (Shown ("levelCompletedDialog"));
		Assert.Equal ("400", TextOf ("rewardText"));
		Assert.Equal (400, Saved ("TotalCoins"));
		Assert.Equal (2, Saved ("bossNo"));
		Die ();
		Assert.False (Shown ("endGameDialog"));

		Race ("bossNo=5");
		CarController.distance = 400;
		Run ("wait 0.1");
		KillBoss ();
		Run ("wait 2.1");
		// Boss 5 pays 900, and bossNo stays at 5, the cap in gameController.
		Assert.Equal ("900", TextOf ("rewardText"));
		Assert.Equal (5, Saved ("bossNo"));
	}

	[Fact]
	public void EnemyCarAimsAndFiresWhileThePlayerLives () {
		Race ("Vehicle=1");
		Run ("wait 4");
		var turret = Get ("enemy").GetComponent<shootingCar> ().trunk;
		var toPlayer = Get ("player").transform.position - turret.position;
		// The player sits below the turret, so Atan2 gives a negative angle; adding 360 puts it in
		// the 0 to 360 range of eulerAngles.
		float aim = Mathf.Atan2 (toPlayer.y, toPlayer.x) * Mathf.Rad2Deg + 360;
		Assert.InRange (turret.rotation.eulerAngles.z, aim - 1, aim + 1);
		Assert.True (Count ("BossBolt(Clone)") >= 3);
		Die ();
		Run ("wait 1.5");
		int fired = Count ("BossBolt(Clone)");
		Run ("wait 5");
		Assert.Equal (fired, Count ("BossBolt(Clone)"));
	}

	[Fact]
	public void EnemyCarTakesBoltsStonesAndKnocks () {
		Race ();
		var enemy = Get ("enemy").GetComponent<shootingCar> ();
		Run ("hit enemy Bolt");
		// One Bolt takes 20 of the enemy's 100, and the bar's x scale follows the health fraction,
		// 0.8.
		Assert.Equal (80, enemy.health);
		Assert.Equal (0.8f, enemy.healthBar.transform.localScale.x);
		Assert.True (Shown ("enemy health canvas"));
		Run ("bump enemy Enemy Car", "wait 1");
		Assert.Equal (1.5, enemy.transform.position.y, 1);
		Run ("bump enemy Enemy Truck", "wait 1");
		Assert.Equal (1, enemy.transform.position.y, 1);
		// At 0 health the next Bolt destroys the enemy, leaving one explosion, one coin and one of
		// the two rewards.
		enemy.health = 0;
		Run ("hit enemy Bolt");
		Assert.False (Get ("enemy"));
		Assert.Equal (1, Count ("Explosion(Clone)"));
		Assert.Equal (1, Count ("coin(Clone)"));
		Assert.Equal (1, Count ("magnet(Clone)") + Count ("shield(Clone)"));

		Race ();
		Run ("bump enemy Stone");
		Assert.False (Get ("enemy"));
		Assert.Equal (1, Count ("Explosion(Clone)"));
	}

	[Fact]
	public void DistanceGrowsWhileAliveAndHidesDuringTheRevive () {
		Race ("Vehicle=1", "diamonds=5");
		Run ("wait 5");
		// Distance grows at about 4 units a second: 5 s gives 20 to 21, and the counter shows the
		// integer part of distance times 3.
		Assert.InRange (CarController.distance, 20, 21);
		Assert.Equal (((int)(CarController.distance * 3)).ToString (), TextOf ("distanceText"));
		Die ();
		float dead = CarController.distance;
		Run ("wait 1");
		Assert.Equal (dead, CarController.distance);
		Run ("click saveMe", "wait 0.5");
		Assert.False (Shown ("distanceText"));
		Run ("wait 5");
		Assert.True (Shown ("distanceText"));
		Assert.True (CarController.distance > dead);
	}
}
