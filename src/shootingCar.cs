/*
 * An enemy vehicle that aims its turret at objects tagged Player, fires bullets in bursts, takes
 * damage from Bolt triggers and reacts to collisions. Start launches the firing coroutine and
 * records the starting health that the health bar divides by. A Bolt arriving once health is zero
 * or below spawns a random reward, a coin and an explosion, then removes the vehicle.
 */
using UnityEngine;
using System.Collections;

public class shootingCar : MonoBehaviour {
	GameObject[] targets;
	public Transform trunk;
	public float turnSpeed;
	public Transform bulletSpawnPos;
	public GameObject CarBullet;
	public float carBulletDelay;
	Vector2 direct;
	public static int damageToPlayer = 30;
	int maxHealth;
	public int health;
	public int takeDamage;
	public GameObject Explosion;
	public GameObject canvas;
	public GameObject healthBar;
	public GameObject[] rewards;
	private int rewardIndex;
	public GameObject rewardCoin;
	
	// Use this for initialization
	void Start () {
		StartCoroutine("TankShots");
		canvas.gameObject.SetActive(false);
		// This must be set before any hit, because the health bar scale divides by it.
		maxHealth = health;
	}
	
	// Update is called once per frame
	void Update () {
		// Players are searched for again every frame, and the turret turns toward each one in
		// turn, so with several players the last one found gets the final turn.
		targets = GameObject.FindGameObjectsWithTag("Player");
		foreach (GameObject f in targets)
		{
			if (f)
			{
				Vector3 diference = f.gameObject.transform.position - trunk.transform.position;
				// Atan2 gives the angle from the turret to the target; a target straight above the
				// turret gives 90 degrees about the z axis.
				float AngleBox = Mathf.Atan2 (diference.y, diference.x) * Mathf.Rad2Deg ;
				Quaternion rotationGoal = Quaternion.AngleAxis (AngleBox, Vector3.forward);
				trunk.transform.rotation = Quaternion.Slerp(trunk.transform.rotation, rotationGoal, Time.deltaTime * turnSpeed);
			}
		}
	}
	
	void OnTriggerEnter2D(Collider2D other){
		if(other.gameObject.tag == "Bolt") {
			// Health is checked before damage is taken off, so the hit that brings health to zero
			// is survived and the next Bolt destroys the vehicle.
			if(health <= 0){
				rewardIndex = Random.Range(0, rewards.Length);
				Vector2 pos = new Vector2(this.gameObject.transform.position.x,this.gameObject.transform.position.y + 1.0f);
				GameObject spawnReward = Instantiate(rewards[rewardIndex],pos,this.gameObject.transform.rotation);
				spawnReward.GetComponent<Rigidbody2D>().AddRelativeForce(Vector2.up* Time.deltaTime);
				GameObject spawnCoin = Instantiate(rewardCoin, this.transform.position,this.gameObject.transform.rotation);
				spawnCoin.GetComponent<Rigidbody2D>().AddRelativeForce(Vector2.up* Time.deltaTime);
				Instantiate(Explosion,this.gameObject.transform.position,this.gameObject.transform.rotation);
				Destroy(this.gameObject);
			}
			else{
				canvas.SetActive(true);
				health = health - takeDamage; 
				// maxHealth is the starting health, so 60 of 100 scales the bar to 0.6 of its full
				// width; a hit past zero leaves it empty.
				float healthPercentage = Mathf.Max((float)health/maxHealth, 0);
				healthBar.transform.localScale = new Vector2(healthPercentage, healthBar.transform.localScale.y);
				Destroy(other.gameObject);
			}
		}
	}
	
	IEnumerator TankShots(){
		// Each cycle fires three shots half a second apart, then waits carBulletDelay; the flag is
		// checked only at the start of a cycle.
		while(!CarController.isDead)
		{
			Instantiate(CarBullet,bulletSpawnPos.transform.position,bulletSpawnPos.transform.rotation);
			yield return new WaitForSeconds(0.5f);
			Instantiate(CarBullet,bulletSpawnPos.transform.position,bulletSpawnPos.transform.rotation);
			yield return new WaitForSeconds(0.5f);
			Instantiate(CarBullet,bulletSpawnPos.transform.position,bulletSpawnPos.transform.rotation);
			yield return new WaitForSeconds(carBulletDelay);
		}
	}
	void OnCollisionEnter2D(Collision2D other){
		
		if (other.gameObject.tag == "Stone") {
			
			Instantiate(Explosion,this.gameObject.transform.position,this.gameObject.transform.rotation);
			Destroy(this.gameObject);
		}
		if (other.gameObject.tag == "Enemy Truck") {
			knockBack (other.transform.position);
		}
		if (other.gameObject.tag == "Enemy Car") {
			knockBack (other.transform.position);
		}
		
	}
	
	void knockBack(Vector3 PlayerCarPosition) {
		// The offset divided by its length is a unit push away from the other vehicle, which
		// jerkWait clears after half a second.
		Vector3 diference = transform.position - PlayerCarPosition;
		float magnitude = diference.magnitude;
		Vector3 direction = diference/magnitude;
		Vector2 direction2 = new Vector2 (direction.x, direction.y);
		GetComponent<Rigidbody2D>().velocity = direction2 * 1.0f;
		StartCoroutine("jerkWait");
	}
	
	
	IEnumerator jerkWait(){
		yield return new WaitForSeconds (0.5f);
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
	}
}
