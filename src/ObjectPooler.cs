/*
 * Builds a queue of inactive prefab copies for each configured Pool, keyed by its tag, and hands
 * them out in rotation through SpawnFromPool. Instance is set in Awake so spawners can read it in
 * their Start. The queues exist only after this Start runs, and ResetPools rebuilds them with
 * fresh copies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooler : MonoBehaviour
{
    public static ObjectPooler Instance;

    [System.Serializable]
    public class Pool{
        public string tag;
        public GameObject prefab;
        public int size;
    }

    public List<Pool> pools;
    public Dictionary<string, Queue<GameObject>> dictionaryPool;

    void Awake(){
        Instance = this;
    }

    void Start()
    {
        dictionaryPool = new Dictionary<string, Queue<GameObject>>();

        foreach(Pool pool in pools){
            Queue<GameObject> objectPool = new Queue<GameObject>();

            for(int i = 0; i < pool.size; i++){
                GameObject sample = Instantiate(pool.prefab);
                sample.SetActive(false);
                objectPool.Enqueue(sample);
            }

            // Dictionary.Add throws if two Pool entries share a tag.
            dictionaryPool.Add(pool.tag, objectPool);
        }
    }

    public void ResetPools(){
        dictionaryPool = new Dictionary<string, Queue<GameObject>>();

        foreach(Pool pool in pools){
            Queue<GameObject> objectPool = new Queue<GameObject>();

            for(int i = 0; i < pool.size; i++){
                GameObject sample = Instantiate(pool.prefab);
                sample.SetActive(false);
                objectPool.Enqueue(sample);
            }

            dictionaryPool.Add(pool.tag, objectPool);
        }
    }
    
    public GameObject SpawnFromPool(string tag, Vector3 position, Quaternion rotation){
        if(!dictionaryPool.ContainsKey(tag)){
            Debug.LogWarning("tag " + tag + " does not exist");
            return null;
        }
        
        // An empty queue, which a size of 0 produces, makes Dequeue throw.
        GameObject objectToSpawn = dictionaryPool[tag].Dequeue();

        objectToSpawn.SetActive(true);
        objectToSpawn.transform.position = position;
        objectToSpawn.transform.rotation = rotation;

        IPooledObject pooledObject = objectToSpawn.GetComponent<IPooledObject>();
        if(pooledObject != null){
            pooledObject.OnObjectSpawn();
        }

        // Re-queuing at the back makes reuse round-robin: with size 3 the fourth spawn takes the
        // first object again, even if it is still in play.
        dictionaryPool[tag].Enqueue(objectToSpawn);

        return objectToSpawn;
    }
}
