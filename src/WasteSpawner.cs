/*
 * Drops a random waste type from the pool at a random x position, on a timer whose interval
 * shrinks over the run; ResetAll restores the starting values.
 */
using UnityEngine;

public class WasteSpawner : MonoBehaviour
{
    ObjectPooler objectPooler;
    float timer = 0f;
    float seconds = 0f;
    public int spawnTime = 8;
    public float timerMilestone = 30f;
    
    // Start is called before the first frame update
    void Start()
    {
        objectPooler = ObjectPooler.Instance;
    }

    void FixedUpdate(){
        timer += Time.deltaTime;
        seconds += Time.deltaTime;

        // Starting from 8 seconds, the interval drops by one at 30 s, 120 s, 210 s and so on,
        // never below 1.
        if(seconds >= timerMilestone && spawnTime > 1){
            timerMilestone += 90f;
            spawnTime--;
        }
        // timer restarts at 0 after each spawn, so this fires once its whole seconds reach
        // spawnTime.
        if((int)timer % 60 == spawnTime){
            timer = 0;
            string[] wasteArr = {"Apple", "Banana", "Bottle", "Shake", "Chicken", 
                                 "Fish Bone", "Newspaper", "Plastic Bag", "Soda Can", "Plate", "Styrofoam", "Broken Window"};
            transform.position = new Vector3(Random.Range(-1.3f, 2.6f), transform.position.y, 0);
            objectPooler.SpawnFromPool(wasteArr[Random.Range(0, wasteArr.Length)], transform.position, Quaternion.identity);
        }
    }

    public void ResetAll(){
        timer = 0f;
        seconds = 0f;
        timerMilestone = 30f;
        spawnTime = 8;
    }
}
