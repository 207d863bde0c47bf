/*
 * Pre-creates inactive copies of each configured prefab in Awake and hands them out by tag. Each
 * tag owns a queue used as a ring: spawning takes the oldest object, activates and places it, then
 * puts it straight back at the end. With exampleSize 3 the fourth spawn therefore reuses the first
 * object even if it is still in use.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
    [System.Serializable]
    public class Pool
    {
        public GameObject prefab;
        public string tag;
        public int exampleSize;
    }

    /// <summary>
    /// The object pooler is responsible for the preparation, 
    /// storage and removal of objects on/from the scene.
    /// </summary>
    public class ObjectPooler : MonoBehaviour
    {
        public static ObjectPooler instance;
        public Transform poolTransform; // transform parent
        public List<Pool> pools;
        public Dictionary<string, Queue<GameObject>> poolDictionaty;

        void Awake()
        {
            instance = this;
            poolDictionaty = new Dictionary<string, Queue<GameObject>>();
            foreach (Pool pool in pools)
            {
                Queue<GameObject> objectPool = new Queue<GameObject>();
                for(int i =0; i< pool.exampleSize; i++)
                {
                    GameObject obj = Instantiate(pool.prefab);
                    obj.transform.parent = poolTransform;
                    obj.SetActive(false);
                    objectPool.Enqueue(obj);
                }
                // A duplicate tag makes Dictionary.Add throw, and a pool with exampleSize 0 leaves
                // an empty queue whose Dequeue throws on the first spawn.
                poolDictionaty.Add(pool.tag, objectPool);
            }
        }

        // Spawn an object from the pool
        public GameObject SpawnFromPool(string tag, Vector3 position, Quaternion rotation)
        {
            if (!poolDictionaty.ContainsKey(tag))
                return null;
            GameObject objectToSpawn = poolDictionaty[tag].Dequeue();
            objectToSpawn.SetActive(true);
            objectToSpawn.transform.position = position;
            objectToSpawn.transform.rotation = rotation;
            poolDictionaty[tag].Enqueue(objectToSpawn);
            return objectToSpawn;
        }
    }
}
