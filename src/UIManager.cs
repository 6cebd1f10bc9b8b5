using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Drives the race HUD: it loads the chosen car's saved stats, runs the pause and revive
/// countdowns, prices revives by distance and plays the end-of-run stats and boss reward.
/// </summary>
public class UIManager : MonoBehaviour {
	public Button[] buttons;
	public Button[] endButton;
	public Button[] nextLevel;
	public Button pauseButton;
	public bool gameOverButton;
	public GameObject pauseDialog;
	public GameObject pauseBack;
	public Text DiamondCounter;


	public CarController distance;
	public int score;
	// The part of score already added to TotalCoins, so a game over and a later exit add it once.
	int savedScore;

	public Text scoretext;

	public static int powerHealth;

	public GameObject[] carss;

	int destructionScore;
	public Text destructText;

	public static int increasedHP;
	public static int increasedMAG;
	public static int increasedDshot;
	public static int increasedShield;

	public Slider doubleFireSlider;

	public GameObject magnetAnimation;


	//result
	public GameObject endGameDialog;
	int diamondRequired;
	public Text diamondRequiredText;
	public Text totalDiamonds;


	public GameObject levelCompletedDialog;
	public Text rewardText;
	int reward;
	int bossNo;
	public static bool showEnd;

	public Text ErrorText;
	//array of scenes
	string[] scenes = {
		"Main",
		"MainOne",
		"MainTwo",		
		"MainThree",
		"MainFour",
		"MainFive",
	};

	public GameObject count1;
	public GameObject count2;
	public GameObject count3;
	float unpauseTimer = 3f;
	float respawnTimer = 3f;
	bool unPause;
	bool respawn;
	public Text totalEndCoins;
	public GameObject tipDialog;
	public Text tiptext;


	[SerializeField]
	private float TimerSpeed;
	private float currentAmount;
	public GameObject timer;
	bool activateTimer;
	bool startCoinCount;
	int coinCount;

	public GameObject statsDialog;
	public Slider distanceSlider;

	bool startKillCount;
	int killCount;
	public Text killCountText;



	void Start(){

		print("game Start");
		AdsTest._ShowAdmobIntertitial ();
		distanceSlider.value = 0;
		startKillCount = false;
		startCoinCount = false;
		activateTimer = false;
		statsDialog.gameObject.SetActive (false);

		if (PlayerPrefs.GetInt ("Vehicle") <= 0) {
			PlayerPrefs.SetInt ("Vehicle",1);
		}

		tiptext.text = "  ";
		StartCoroutine (offTip ());
		// Index is Vehicle minus 1, which the check above keeps at 0 or more; carss needs one
		// entry per vehicle number.
		carss[PlayerPrefs.GetInt("Vehicle")-1].SetActive(true);
		unPause = false;
		respawn = false;
		count1.gameObject.SetActive (false);
		count2.gameObject.SetActive (false);
		count3.gameObject.SetActive (false);
		ErrorText.gameObject.SetActive (false);
		// showEnd is static and keeps its value across scene loads, so it is cleared here before
		// Update reads it.
		showEnd = false;
		rewardText.gameObject.SetActive (false);
		levelCompletedDialog.SetActive (false);
		pauseDialog.SetActive (false);
		pauseBack.SetActive (false);
		//hides the new diamond required value  
		diamondRequiredText.gameObject.SetActive (false);
		//hide end game
		endGameDialog.SetActive (false);
		// This gets the vehicle value
		int vhcl = PlayerPrefs.GetInt ("Vehicle") - 1;

		bossNo = PlayerPrefs.GetInt("bossNo");
		//checks for which values to output on the vehicle slider
		if (vhcl == 0) {
			//checks to see if the health is zero because zero means its hasn't upgraded and so displays the original values
			if (PlayerPrefs.GetInt ("car1health") == 0) {
				// A stored 0 counts as never upgraded, so the base value is written back and later
				// runs read it from prefs.
				PlayerPrefs.SetInt ("car1health", 100);
			} 
				
		
			//variable health is equal to the value saved in memory
			CarController.health = PlayerPrefs.GetInt ("car1health");
			powerHealth = PlayerPrefs.GetInt ("car1health");
			//checks to see if the increased values for hp and mag is zero because zero means its hasn't upgraded and so displays the original values
			if (PlayerPrefs.GetInt ("carHP1") == 0) {
				PlayerPrefs.SetInt ("carHP1", 50);
			} 
			increasedHP = PlayerPrefs.GetInt ("carHP1");
			
			
			if (PlayerPrefs.GetInt ("carMAG1") == 0) {
				PlayerPrefs.SetInt ("carMAG1", 5);
			} 
			increasedMAG = PlayerPrefs.GetInt ("carMAG1");


			if (PlayerPrefs.GetInt ("carDshot1") == 0) {
				PlayerPrefs.SetInt ("carDshot1", 1);
			}
			increasedDshot = PlayerPrefs.GetInt ("carDshot1");

			if (PlayerPrefs.GetInt ("carShield1") == 0) {
				PlayerPrefs.SetInt ("carShield1", 5);
			}
			increasedShield = PlayerPrefs.GetInt ("carShield1");

//----------------------------------------------------------------------------------------
		} else if (vhcl == 1) {
			//checks to see if the health is zero because zero means its hasn't upgraded and so displays the original values
			if (PlayerPrefs.GetInt ("car2health") == 0) {
				PlayerPrefs.SetInt ("car2health", 200);
			} 
				
		
			//variable health is equal to the value saved in memory
			CarController.health = PlayerPrefs.GetInt ("car2health");
			powerHealth = PlayerPrefs.GetInt ("car2health");
			//checks to see if the increased values for hp and mag is zero because zero means its hasn't upgraded and so displays the original values
			if (PlayerPrefs.GetInt ("carHP2") == 0) {
				PlayerPrefs.SetInt ("carHP2", 30);
			} 
			increasedHP = PlayerPrefs.GetInt ("carHP2");
			
			
			if (PlayerPrefs.GetInt ("carMAG2") == 0) {
				PlayerPrefs.SetInt ("carMAG2", 5);
			} 
			increasedMAG = PlayerPrefs.GetInt ("carMAG2");


			if (PlayerPrefs.GetInt ("carDshot2") == 0) {
				PlayerPrefs.SetInt ("carDshot2", 1);
			}
			increasedDshot = PlayerPrefs.GetInt ("carDshot2");

			if (PlayerPrefs.GetInt ("carShield2") == 0) {
				PlayerPrefs.SetInt ("carShield2", 5);
			}
			increasedShield = PlayerPrefs.GetInt ("carShield2");
//-------------------------------------------------------------------------------------
		} else if (vhcl == 2) {
			//checks to see if the health is zero because zero means its hasn't upgraded and so displays the original values
			if (PlayerPrefs.GetInt ("car3health") == 0) {
				PlayerPrefs.SetInt ("car3health", 300);
			} 
				
		
			//variable health is equal to the value saved in memory
			CarController.health = PlayerPrefs.GetInt ("car3health");
			powerHealth = PlayerPrefs.GetInt ("car3health");
			//checks to see if the increased values for hp and mag is zero because zero means its hasn't upgraded and so displays the original values
			if (PlayerPrefs.GetInt ("carHP3") == 0) {
				PlayerPrefs.SetInt ("carHP3", 30);
			} 
			increasedHP = PlayerPrefs.GetInt ("carHP3");
			
			
			if (PlayerPrefs.GetInt ("carMAG3") == 0) {
				PlayerPrefs.SetInt ("carMAG3", 5);
			} 
			increasedMAG = PlayerPrefs.GetInt ("carMAG3");


			if (PlayerPrefs.GetInt ("carDshot3") == 0) {
				PlayerPrefs.SetInt ("carDshot3", 1);
			}
			increasedDshot = PlayerPrefs.GetInt ("carDshot3");

			if (PlayerPrefs.GetInt ("carShield3") == 0) {
				PlayerPrefs.SetInt ("carShield3", 5);
			}
			increasedShield = PlayerPrefs.GetInt ("carShield3");
//-------------------------------------------------------------------------------------
		} else if (vhcl == 3) {
			//checks to see if the health is zero because zero means its hasn't upgraded and so displays the original values
			if (PlayerPrefs.GetInt ("car4health") == 0) {
				PlayerPrefs.SetInt ("car4health", 400);
			} 
				
		
			//variable health is equal to the value saved in memory
			CarController.health = PlayerPrefs.GetInt ("car4health");
			powerHealth = PlayerPrefs.GetInt ("car4health");
			//checks to see if the increased values for hp and mag is zero because zero means its hasn't upgraded and so displays the original values
			if (PlayerPrefs.GetInt ("carHP4") == 0) {
				PlayerPrefs.SetInt ("carHP4", 30);
			} 
			increasedHP = PlayerPrefs.GetInt ("carHP4");
			
			
			if (PlayerPrefs.GetInt ("carMAG4") == 0) {
				PlayerPrefs.SetInt ("carMAG4", 5);
			} 
			increasedMAG = PlayerPrefs.GetInt ("carMAG4");

			if (PlayerPrefs.GetInt ("carDshot4") == 0) {
				PlayerPrefs.SetInt ("carDshot4", 1);
			}
			increasedDshot = PlayerPrefs.GetInt ("carDshot4");

			if (PlayerPrefs.GetInt ("carShield4") == 0) {
				PlayerPrefs.SetInt ("carShield4", 5);
			}
			increasedShield = PlayerPrefs.GetInt ("carShield4");
//-------------------------------------------------------------------------------------
		} else if (vhcl == 4) {
			//checks to see if the health is zero because zero means its hasn't upgraded and so displays the original values
			if (PlayerPrefs.GetInt ("car5health") == 0) {
				PlayerPrefs.SetInt ("car5health", 500);
			} 
				
		
			//variable health is equal to the value saved in memory
			CarController.health = PlayerPrefs.GetInt ("car5health");
			powerHealth = PlayerPrefs.GetInt ("car5health");
			//checks to see if the increased values for hp and mag is zero because zero means its hasn't upgraded and so displays the original values
			if (PlayerPrefs.GetInt ("carHP5") == 0) {
				PlayerPrefs.SetInt ("carHP5", 30);
			} 
			increasedHP = PlayerPrefs.GetInt ("carHP5");
			
			
			if (PlayerPrefs.GetInt ("carMAG5") == 0) {
				PlayerPrefs.SetInt ("carMAG5", 5);
			} 
			increasedMAG = PlayerPrefs.GetInt ("carMAG5");

			if (PlayerPrefs.GetInt ("carDshot5") == 0) {
				PlayerPrefs.SetInt ("carDshot5", 1);
			}
			increasedDshot = PlayerPrefs.GetInt ("carDshot5");

			if (PlayerPrefs.GetInt ("carShield5") == 0) {
				PlayerPrefs.SetInt ("carShield5", 5);
			}
			increasedShield = PlayerPrefs.GetInt ("carShield5");
		}


		// Time.timeScale is global, so a previous scene may have left it at 0 or 0.0001.
		Time.timeScale = 1;
		scoretext.text = string.Empty;
		score = 0;

	}

	void Update(){
		
		if (activateTimer) {
			
			currentAmount += TimerSpeed * Time.deltaTime;
			// fillAmount reaches 1 once currentAmount reaches 100, which takes 100 / TimerSpeed
			// seconds; with TimerSpeed 20 that is 5 s.
			timer.GetComponent<Image> ().fillAmount = currentAmount / 100; 
			// Skipped while a revive countdown runs, so the stats never open over a respawn.
			if (timer.GetComponent<Image> ().fillAmount == 1 && !respawn) {
				endGameDialog.gameObject.SetActive (false);
				statsDialog.gameObject.SetActive (true);
				// Adds deltaTime / 4 per frame, so at time scale 1 a full slider takes about 4 s.
				distanceSlider.value +=( 10 * Time.deltaTime)/40;


				// Stops at distance*3 / 1200 of the bar. A run whose distance*3 reaches 1200 stops
				// on the first frame.
				if (distanceSlider.value >= (CarController.distance * 3) / 1200 || (CarController.distance*3 )>= 1200) {
					distanceSlider.value = (CarController.distance * 3) / 1200;
					activateTimer = false;
					AdsTest._ShowAdmobIntertitial ();
					print (" game over");
					//end stats

					startCoinCount = true;
				}
			}
		}



		// coinCountFunction starts a new coroutine each frame, so after the first 0.2 s the
		// counter rises about once per frame.
		if (startCoinCount) {
			coinCountFunction ();
			totalEndCoins.text = coinCount.ToString ();
		}

		if (startKillCount) {
			KillCountFunction ();
			killCountText.text = killCount.ToString ();
		}


		addDiamondScore ();
		//checks the number of diamonds required to save me by your distance
		if (CarController.distance < 50) {

			diamondRequired = 1;

		} else if (CarController.distance > 50 && CarController.distance < 100) {

			diamondRequired = 2;

		} else if (CarController.distance > 100 && CarController.distance < 250) {

			diamondRequired = 3;

		} else if (CarController.distance > 250 && CarController.distance < 350) {

			diamondRequired = 4;

		} else if (CarController.distance > 350 && CarController.distance < 400) {

			diamondRequired = 6;

		}

		//gives the boss rewards
		if (bossNo == 0 || bossNo < 0) {

			reward = 300;

		} else if (bossNo == 1) {
			reward = 400;
			
		} else if ( bossNo == 2) {
			reward = 600;
			
		}else if (bossNo == 3) {
			reward = 800;
			
		}else if (bossNo == 4) {
			reward = 900;
			
		}else if (bossNo == 5) {
			reward = 900;
			
		}


		//if end is true it shows the final rewards when the end has been reached
		if (showEnd) {

			// Cleared before the coroutine starts, so one set of showEnd gives one reward.
			showEnd = false;
			StartCoroutine (ending ());

		}

		if (unPause) {
			ErrorText.gameObject.SetActive (false);
			// Kept just above 0 so Time.deltaTime stays non-zero. Multiplying by 6700 turns the
			// scaled delta back into about 0.67 of real time, so the 3-unit countdown takes about
			// 4.5 s.
			Time.timeScale = 0.0001f;
			unpauseTimer -= Time.deltaTime * 6700f;
			

			// Mathf.Round shows "3" only from 3 down to 2.5 and "0" below 0.5. That makes the
			// first digit half as long as the others.
			if (Mathf.Round (unpauseTimer) == 3) {
				count3.gameObject.SetActive (true);
			} else if (Mathf.Round (unpauseTimer) == 2) {
				count3.gameObject.SetActive (false);
				count2.gameObject.SetActive (true);
			} else if (Mathf.Round (unpauseTimer) == 1) {
				count2.gameObject.SetActive (false);
				count1.gameObject.SetActive (true);
			} else if (Mathf.Round (unpauseTimer) == 0) {
				count1.gameObject.SetActive (false);
				Time.timeScale = 1;
				unPause = false;
				unpauseTimer = 3f;
			}
		}
		if (respawn) {

			ErrorText.gameObject.SetActive (false);
			CarController.hidedistance = true;
			Time.timeScale = 0.0001f;
			respawnTimer -= Time.deltaTime * 6700f;
			// If one frame carries the timer past the 0 band, the countdown restarts from 3
			// instead of going negative.
			if (respawnTimer <= 0) {
				respawnTimer = 3f;		
			}
			Debug.Log(Mathf.Round(respawnTimer));

			if (Mathf.Round (respawnTimer) == 3) {
				
				count3.gameObject.SetActive (true);

			} else if (Mathf.Round (respawnTimer) == 2) {

				count3.gameObject.SetActive (false);
				count2.gameObject.SetActive (true);
			} else if (Mathf.Round (respawnTimer) == 1) {

				count2.gameObject.SetActive (false);
				count1.gameObject.SetActive (true);
			} else if (Mathf.Round (respawnTimer) == 0) {
			
				count1.gameObject.SetActive (false);

				// The car is flagged alive and respawning before normal speed returns, in the same
				// frame.
				CarController.isDead = false;
				CarController.respawn = true;

				Time.timeScale = 1;
				respawn = false;
				respawnTimer = 3f;
			}

			// Projectiles are cleared on every countdown frame, which also removes any that spawn
			// during the countdown.
			GameObject[] bullets = GameObject.FindGameObjectsWithTag("BossBolt");
			GameObject[] bolts = GameObject.FindGameObjectsWithTag("Bolt");
		

			if (bullets != null) {
				foreach (GameObject bullet in bullets) {
					Destroy(bullet.gameObject);
				}
			}

			if (bolts != null) {
				
				foreach (GameObject bolt in bolts) {
					Destroy(bolt.gameObject);

				}
			}
		}
	}


	//Functions


	public void addScore( int newScoreValue){
		score += newScoreValue;
		updateScore();
	}


	void updateScore(){
		
		scoretext.text = "    " + score;

	}

	public void addDiamondScore(){
		DiamondCounter.text = " " + PlayerPrefs.GetInt ("diamonds");
	}




	public void Pause () {
		// This only acts at normal speed, so it is ignored while paused or during a 0.0001
		// countdown.
		if(Time.timeScale == 1)
		{
			
			AdsTest.ShowUnityAdWhenReady ();
			Time.timeScale = 0;
			pauseButton.gameObject.SetActive(false);
			pauseDialog.SetActive (true);
			pauseBack.SetActive (true);
		}
		
	}

	public void Resume () {
		
		// Speed is not restored here; the unPause countdown in Update sets it back to 1 when it
		// ends.
		if(Time.timeScale == 0)
		{

			pauseButton.gameObject.SetActive(true);
			pauseDialog.SetActive (false);
			pauseBack.SetActive (false);
			unPause = true;
		}
	}


	public void restart () {
	
		Time.timeScale = 1;


		// Every exit path adds the part of the run's score not yet added to TotalCoins.
		PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins")+score-savedScore);
		savedScore = score;
		// These speeds are static and survive the scene load, so they are reset to their
		// constants.
		TrackMove.Speed = TrackMove.consTrackSpeed;
		EnemyCarMove.speed = EnemyCarMove.consEnemySpeed;
		// Random.Range with ints excludes the maximum, so any of the six scenes can be picked.
		int index = Random.Range(0, scenes.Length);
		Application.LoadLevel(scenes[index]);


    }

	public void gameOver(){


		//game over restart
		if (gameController.bossIsDead == false) {
			PlayerPrefs.SetInt ("TotalCoins", PlayerPrefs.GetInt ("TotalCoins") + score - savedScore);
			savedScore = score;
			TrackMove.Speed = TrackMove.consTrackSpeed;
			EnemyCarMove.speed = EnemyCarMove.consEnemySpeed;
			magnetAnimation.gameObject.SetActive (false);

			doubleFireSlider.gameObject.SetActive (false);
			pauseButton.gameObject.SetActive (false);

			// show the dialogue
			endGameDialog.SetActive (true);
			pauseBack.SetActive (true);
			//shows the diamonds required to save me value and total diamonds
			diamondRequiredText.gameObject.SetActive (true);
			diamondRequiredText.text = " " + diamondRequired;

			totalDiamonds.gameObject.SetActive (true);
			totalDiamonds.text = string.Empty + PlayerPrefs.GetInt ("diamonds");
			// Starts the fill in Update; when it is full, the stats panel replaces this dialog.
			activateTimer = true;
		}
	}

	public void saveMe(){
		//checks to see if the diamonds are at least the required amount
		//then it saves you and revives you back from the point of death
		if (PlayerPrefs.GetInt ("diamonds") >= diamondRequired) {
			PlayerPrefs.SetInt ("diamonds", PlayerPrefs.GetInt ("diamonds") - diamondRequired);
			endGameDialog.gameObject.SetActive (false);
			pauseBack.SetActive (false);
			pauseButton.gameObject.SetActive (true);
			respawn = true;
			activateTimer = false;
			// Resets the fill so a later game over starts the timer empty.
			currentAmount = 0;
		} else {
//Error message when diamonds are not enough
			pauseButton.gameObject.SetActive (true);
			ErrorText.gameObject.SetActive (true);
			ErrorText.color = Color.red;
			ErrorText.text = "Insufficient Diamonds";
			StartCoroutine (hideText ());


		}



	}

	/// <summary>
	/// Revives with no diamond cost; the rewarded video is shown separately by showadd.
	/// </summary>
	public void watchVideo(){
		activateTimer = false;
		currentAmount = 0;
		endGameDialog.gameObject.SetActive (false);
		pauseButton.gameObject.SetActive (true);
		pauseBack.SetActive (false);
		respawn = true;


	}

	public void MainMenu () {
		Time.timeScale = 1;
		PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins")+score-savedScore);
		savedScore = score;
		TrackMove.Speed = TrackMove.consTrackSpeed;
		EnemyCarMove.speed = EnemyCarMove.consEnemySpeed;
		Application.LoadLevel("FirstMain");

	}

	public void Exit () {
		PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins")+score-savedScore);
		savedScore = score;

		Application.Quit();

	}


	IEnumerator ending(){
		
		yield return new WaitForSeconds (2f);

		endGameDialog.gameObject.SetActive (false);
		pauseBack.SetActive (false);
		pauseBack.SetActive (true);
		levelCompletedDialog.SetActive (true);
		rewardText.gameObject.SetActive (true);

		rewardText.text = string.Empty + reward;
		//adds the recieved rewards to total coins
		PlayerPrefs.SetInt ("TotalCoins", PlayerPrefs.GetInt ("TotalCoins") + reward);

	}

	IEnumerator hideText(){
		yield return new WaitForSeconds (1f);
		ErrorText.gameObject.SetActive (false);
	}

	/// <summary>
	/// A bossNo outside 0 to 5 keeps the blank text set in Start. The dialog appears after 0.5 s
	/// and hides 2 s later, counted in scaled time.
	/// </summary>
	IEnumerator offTip(){
	
		if (PlayerPrefs.GetInt ("bossNo") == 0) {
			tiptext.text = "Cover 1200 Distance to Encounter Boss";
		} else if (PlayerPrefs.GetInt ("bossNo") == 1) {
			tiptext.text = "Diamonds Help You Revive";
		} else if (PlayerPrefs.GetInt ("bossNo") == 2) {
			tiptext.text = "Collect Coins to Upgrade Car";
		} else if (PlayerPrefs.GetInt ("bossNo") == 3) {
			tiptext.text = "Higher Level Bosses Have Increased Defence";
		} else if (PlayerPrefs.GetInt ("bossNo") == 4) {
			tiptext.text = "Higher Level Bosses Have High Strengths";
		} else if (PlayerPrefs.GetInt ("bossNo") == 5) {
			tiptext.text = "Higher Level Bosses Have High Rewards";
		}

		//show it
		yield return new WaitForSeconds (0.5f);
		tipDialog.SetActive (true);

		//hide it
		yield return new WaitForSeconds(2f);
		tipDialog.SetActive (false);

	}

	void coinCountFunction(){
		StartCoroutine (startCoinCounts ());
	}

	void KillCountFunction(){
		StartCoroutine (startKillCounts ());
	}


	IEnumerator startCoinCounts(){

		yield return new WaitForSeconds (0.2f);


		// Counting ends once coinCount passes score, and the kill tally then takes over.
		if (coinCount <= score) {
		
			coinCount++;

		} else {
		
			startCoinCount = false;

			startKillCount = true;

		}


	}

	IEnumerator startKillCounts(){

		yield return new WaitForSeconds (0.01f);


		// The tally climbs toward score * distance in steps of 150 when distance*3 is 1200 or
		// more, and 80 otherwise.
		if (killCount < score*CarController.distance) {

			if ((CarController.distance*3) >= 1200) {

					killCount = killCount+150;
			} else {
				killCount = killCount+80;
			}


		} else {

			startKillCount = false;

			// Freezes the scene once the stats finish; restart and MainMenu set the time scale
			// back to 1.
			Time.timeScale = 0;

		}


	}
	public void showadd(){
		AdsTest.ShowUnityRewardedvideo ();
	}

}
