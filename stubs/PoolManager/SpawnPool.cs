// Stand-in for PathologicalGames PoolManager's SpawnPool (reuses despawned copies of a prefab).
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        public string poolName;

        private readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
        private readonly List<Transform> despawned = new List<Transform>();

        void Awake()
        {
            PoolManager.Pools.pools[poolName] = this;
        }

        public Transform Spawn(GameObject prefab)
        {
            return Spawn(prefab.transform);
        }

        /// <summary>
        /// Takes a despawned copy of the prefab, else a new copy under the pool, and activates it.
        /// </summary>
        public Transform Spawn(Transform prefab)
        {
            despawned.RemoveAll(t => t == null);
            Transform instance = despawned.Find(t => prefabOf[t] == prefab);
            if (instance != null)
            {
                despawned.Remove(instance);
            }
            else
            {
                instance = Instantiate(prefab, transform);
                prefabOf[instance] = prefab;
            }
            instance.gameObject.SetActive(true);
            return instance;
        }

        /// <summary>
        /// Deactivates the instance; a copy made by this pool goes back under the pool and waits
        /// for the next Spawn of its prefab (once, however often it is despawned).
        /// </summary>
        public void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
            if (prefabOf.ContainsKey(instance) && !despawned.Contains(instance))
            {
                instance.SetParent(transform);
                despawned.Add(instance);
            }
        }
    }
}
