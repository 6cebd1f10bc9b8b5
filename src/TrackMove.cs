using UnityEngine;

public class TrackMove : MonoBehaviour
{
    /// <summary>
    /// Offset is Time.time times Speed, so changing Speed rescales the whole offset at once; at 0.8
    /// after 10 seconds it is 8.
    /// </summary>
    public static float Speed;

    public static float TrackSpeed = 0.8f; //speed of track movement initial speed
    public static float consTrackSpeed = 0.8f; //constant track speed
    Vector2 offset;                 //offset of texture on ground

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        //calculating offest of texture
        offset = new Vector2 (0, Time.time * Speed);

        //applying offset to the texture
        this.GetComponent<Renderer>().material.mainTextureOffset = offset;
    }
}
