using System;
using UnityEngine;
using UnityEngine.UI;

public class CarSpawner : MonoBehaviour

{

    public GameObject[] cars;
    int carIndex;
    public float maxPos;
    public float delayTimer;
    float timer;
    public CarController distance; 
    public GameObject indicationSign; // the missile sign
    void Start()
    {
        timer = delayTimer;
      
        
    }

   
    void Update()
    {
        timer -= Time.deltaTime;  // delay timer so the cars don't come in one after another too quickly 
        if (timer <= 0)
        {
            Vector3 tempPos = new Vector3(UnityEngine.Random.Range(-maxPos, maxPos), transform.position.y, transform.position.z);
            // This Vector2 becomes a Vector3 with z = 0 when instantiated, so the bird spawns 4.7
            // units right of the spawner at z 0, not at the spawner's depth.
            Vector2 redBirdPos = new Vector2(transform.position.x + 4.7f, UnityEngine.Random.Range(0.0f, 2.5f)); //for the red bird that comes in different heights
            // The integer Range excludes the upper bound, so the index is always valid, but an
            // empty cars array makes the next line throw.
            carIndex = UnityEngine.Random.Range(0, cars.Length);
            // Only one obstacle is tried per interval, so each real rate is its listed chance
            // divided by the number of entries in cars.
            if (cars[carIndex].tag == "Enemy Car" && UnityEngine.Random.value > 0.1) // Enemy Car spawns in a 90% chance
            {
                Instantiate(cars[carIndex], tempPos, transform.rotation);
            }
            else if (cars[carIndex].tag == "Enemy Truck" && UnityEngine.Random.value > 0.5 && CarController.distance >=30) //Enemy Truck spawns after the game starts and at a chance of 50%
            {
                Instantiate(cars[carIndex], tempPos, transform.rotation);
            }
            else if (cars[carIndex].tag == "dollarCar" && UnityEngine.Random.value > 0.5 && CarController.distance >=120) //Dollar Car spawns after the game starts and at a chance of 50%
            {
                Instantiate(cars[carIndex], tempPos, transform.rotation);
            }
            else if (cars[carIndex].tag == "bigBus" && UnityEngine.Random.value > 0.7 && CarController.distance >=100) // big bus car spawns after the game starts and at a chance of 30%
            {
                Instantiate(cars[carIndex], tempPos, transform.rotation);
            }
            else if (cars[carIndex].tag == "redBird" && UnityEngine.Random.value > 0.8 && CarController.distance >=150) // red bird spawns after the game starts and at a chance of 20%
            {
                Instantiate(cars[carIndex], redBirdPos, transform.rotation);
            }
            else if (cars[carIndex].tag == "Missile" && UnityEngine.Random.value > 0.5 && CarController.distance >=90) //missile spawns after the game starts and at a chance of 50%
            {
                Vector3 missilePos = new Vector3(tempPos.x, tempPos.y + 30f, tempPos.z); //new position for the missile higher than the spawn position
                // The net offset is 30 - 34 = -4, so the sign sits 4 units below the spawner's y
                // at the missile's x.
                Vector3 signPos = new Vector3(missilePos.x, missilePos.y - 34f, missilePos.z); //position for the sign (lower than missile position)
                Instantiate(cars[carIndex], missilePos, transform.rotation);
                Instantiate(indicationSign, signPos, transform.rotation); //makes the sign a little lower than the missile position
            }
            else if (cars[carIndex].tag == "Stone" && UnityEngine.Random.value > 0.75 && CarController.distance >=150) // stone spawns after the game starts and at a chance of 25% 
            {
                // Stone keeps the random x but uses the spawner's y + 40, e.g. y 2 gives 42.
                Vector3 stonePos = new Vector3(tempPos.x, transform.position.y + 40f,transform.position.z ); //new position for the stone column so the stone will come down a bit
                Instantiate(cars[carIndex], stonePos, transform.rotation);
            }
            // The timer resets even when the chosen obstacle failed its chance or distance check,
            // so a failed roll leaves that whole interval empty.
            timer = delayTimer;

        }

            
    }
}
