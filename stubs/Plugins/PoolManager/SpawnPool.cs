// Stand-in for PathologicalGames' SpawnPool: Spawn copies a prefab (or reuses a despawned copy) under the pool's object; Despawn tells the copy "OnDespawned", deactivates it and keeps it for reuse.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";

        // spawned copy -> its prefab; despawned copies by prefab
        readonly Dictionary<Transform, Transform> m_spawned = new Dictionary<Transform, Transform>();
        readonly Dictionary<Transform, List<Transform>> m_despawned = new Dictionary<Transform, List<Transform>>();

        public Transform Spawn(Transform prefab)
        {
            Transform instance = TakeDespawned(prefab);
            if (instance == null)
            {
                instance = (Transform)Instantiate(prefab, prefab.position, prefab.rotation);
                instance.parent = transform;
            }
            else
            {
                instance.position = prefab.position;
                instance.rotation = prefab.rotation;
            }
            m_spawned[instance] = prefab;
            // Unlike PoolManager, this stub sends no "OnSpawned" message to a spawned copy.
            instance.gameObject.SetActive(true);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            Transform prefab;
            if (instance == null || !m_spawned.TryGetValue(instance, out prefab))
            {
                Debug.LogWarning("SpawnPool " + poolName + ": " + instance + " was not spawned by this pool.");
                return;
            }
            m_spawned.Remove(instance);
            DespawnedOf(prefab).Add(instance);
            instance.gameObject.BroadcastMessage("OnDespawned", null, SendMessageOptions.DontRequireReceiver);
            if (instance != null)
            {
                instance.gameObject.SetActive(false);
            }
        }

        // Forgets the copy (the caller destroys it).
        public void SelfDestruct(Transform instance)
        {
            m_spawned.Remove(instance);
            foreach (List<Transform> idle in m_despawned.Values)
            {
                idle.Remove(instance);
            }
        }

        Transform TakeDespawned(Transform prefab)
        {
            List<Transform> idle = DespawnedOf(prefab);
            while (idle.Count > 0)
            {
                Transform instance = idle[idle.Count - 1];
                idle.RemoveAt(idle.Count - 1);
                if (instance != null)
                {
                    return instance;
                }
            }
            return null;
        }

        List<Transform> DespawnedOf(Transform prefab)
        {
            List<Transform> idle;
            if (!m_despawned.TryGetValue(prefab, out idle))
            {
                idle = new List<Transform>();
                m_despawned[prefab] = idle;
            }
            return idle;
        }
    }
}
