using UnityEngine;

public class gameController : MonoBehaviour {
	public static bool bossIsDead;
	public GameObject boss;

	// Use this for initialization
	void Start () {
		bossIsDead = false;
		TrackMove.Speed = TrackMove.TrackSpeed;
		EnemyCarMove.speed = EnemyCarMove.enemySpeed;
		boss.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		if (bossIsDead || CarController.distance * 3 < 1200) {
			return;
		}
		if (boss) {
			boss.SetActive (true);
		} else {
			bossIsDead = true;
			UIManager.showEnd = true;
			//5 is the highest boss
			if (PlayerPrefs.GetInt ("bossNo") < 5) {
				PlayerPrefs.SetInt ("bossNo", PlayerPrefs.GetInt ("bossNo") + 1);
			}
		}
	}
}
