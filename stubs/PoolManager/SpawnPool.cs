// Stand-in for PoolManager's SpawnPool: instances of a prefab reused after they are despawned.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        readonly Dictionary<Transform, List<Transform>> spawned = new Dictionary<Transform, List<Transform>>();

        /// <summary>
        /// An active instance below the pool: a despawned one of the prefab if there is one, else new.
        /// </summary>
        public Transform Spawn(Transform prefab)
        {
            List<Transform> instances;
            if (!spawned.TryGetValue(prefab, out instances))
            {
                instances = new List<Transform>();
                spawned.Add(prefab, instances);
            }
            instances.RemoveAll(instance => instance == null);
            Transform reused = instances.Find(instance => !instance.gameObject.activeSelf);
            if (reused != null)
            {
                reused.gameObject.SetActive(true);
                return reused;
            }
            Transform created = Instantiate(prefab, transform);
            created.gameObject.SetActive(true);
            instances.Add(created);
            return created;
        }

        public void Despawn(Transform instance)
        {
            if (instance != null)
            {
                instance.gameObject.SetActive(false);
            }
        }
    }
}
