using UnityEngine;
using UnityEngine.UI;

public class CarController : MonoBehaviour {
	public static float distance;
	public static int health;
	public static bool isDead;
	public static bool respawn;
	public static bool hidedistance;
	public Text distanceText;
	public UIManager uiManager;

	// Use this for initialization
	void Start () {
		// health is left to UIManager's Start, which reads the chosen car's saved health
		distance = 0;
		isDead = false;
		respawn = false;
		hidedistance = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (!isDead) {
			distance += EnemyCarMove.speed * Time.deltaTime;
		}
		distanceText.text = ((int)(distance * 3)).ToString ();
		distanceText.gameObject.SetActive (!hidedistance);

		//back from the revive countdown with full health
		if (respawn) {
			health = UIManager.powerHealth;
			respawn = false;
			hidedistance = false;
		}
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (other.gameObject.tag == "BossBolt" && !isDead) {
			health -= shootingCar.damageToPlayer;
			Destroy (other.gameObject);
			if (health <= 0) {
				isDead = true;
				uiManager.gameOver ();
			}
		}
	}
}
