/*
 * Moves each object every frame in a direction and at a rate picked by its tag, scaled by
 * Time.deltaTime so movement is per second rather than per frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemyCarMove : MonoBehaviour
{
    /// <summary>
    /// Static, so one value drives every untagged, Missile and Stone object at once.
    /// </summary>
    public static float speed;
    public static float enemySpeed = 4.0f;
    public static float consEnemySpeed = 4.0f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (this.gameObject.tag == "Bird")
        {
            transform.Translate(new Vector3(-1, 0, 0) * 2 * Time.deltaTime);
        }
        else if (this.gameObject.tag == "redBird")
        {
            transform.Translate(new Vector3(0, -1, 0) * 1.5f * Time.deltaTime);
        }
        else if (this.gameObject.tag == "Missile")
        {
            // With speed 4, a Missile moves 14 units per second along local negative y.
            transform.Translate(new Vector3(0, -1, 0) * (10+speed) * Time.deltaTime);
        }
        else if (this.gameObject.tag == "Stone")
        {
            transform.Translate(new Vector3(0, -1, 0) * (speed + 5) * Time.deltaTime);
        }
        else
        {
            transform.Translate(new Vector3(0, -1, 0) * speed * Time.deltaTime);
        }

    }

}
