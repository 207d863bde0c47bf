using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// Pools of the AI people and vehicles CreateAI puts around the player, one a PoolObjs kind,
    /// filled in Awake. Objects in a pool are inactive children of this object.
    /// </summary>
    public class PoolerForAI : MonoBehaviour
    {
        /// <summary>
        /// Each prefab of a kind is instantiated `count` times.
        /// </summary>
        [System.Serializable]
        public class AIPool
        {
            public PoolObjs kind;
            public GameObject[] prefabs;
            public int count;
        }

        public static PoolerForAI instance;
        public List<AIPool> pools;
        Dictionary<PoolObjs, Queue<GameObject>> free = new Dictionary<PoolObjs, Queue<GameObject>>();
        Dictionary<PoolObjs, List<GameObject>> taken = new Dictionary<PoolObjs, List<GameObject>>();

        void Awake()
        {
            instance = this;
            foreach (PoolObjs kind in System.Enum.GetValues(typeof(PoolObjs)))
            {
                free[kind] = new Queue<GameObject>();
                taken[kind] = new List<GameObject>();
            }
            foreach (AIPool pool in pools)
                for (int i = 0; i < pool.count; i++)
                    foreach (GameObject prefab in pool.prefabs)
                        ReturnInPool(pool.kind, Instantiate(prefab));
        }

        /// <summary>
        /// Takes one object of the kind out at the given place and activates it; null if none is free.
        /// </summary>
        public GameObject TakeFromPool(PoolObjs kind, Vector3 position, Quaternion rotation)
        {
            if (free[kind].Count == 0)
                return null;
            GameObject go = free[kind].Dequeue();
            go.transform.parent = null;
            go.transform.position = position;
            go.transform.rotation = rotation;
            go.SetActive(true);
            taken[kind].Add(go);
            return go;
        }

        /// <summary>
        /// Deactivates the object and queues it. A second return of the same object queues it once.
        /// </summary>
        public void ReturnInPool(PoolObjs kind, GameObject go)
        {
            go.SetActive(false);
            go.transform.parent = transform;
            taken[kind].Remove(go);
            if (!free[kind].Contains(go))
                free[kind].Enqueue(go);
        }

        /// <summary>
        /// The objects of a kind that are out of the pool (destroyed ones dropped).
        /// </summary>
        public List<GameObject> Taken(PoolObjs kind)
        {
            taken[kind].RemoveAll(g => g == null);
            return taken[kind];
        }
    }
}
