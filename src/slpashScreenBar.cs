using UnityEngine;
using UnityEngine.UI;

public class slpashScreenBar : MonoBehaviour {
	public Slider bar;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Fills 0.125 per second, reaching 0.95 after about 7.6 seconds.
		bar.value += 5.0f * Time.deltaTime/40.0f;
		
		if (bar.value >= 0.95f) {
			Application.LoadLevel(Application.loadedLevel+1);
		}
	}
}
