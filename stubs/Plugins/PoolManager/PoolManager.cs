// Stand-in for PathologicalGames' PoolManager: the pools by name, each made on demand the first time it is asked for.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> m_pools = new Dictionary<string, SpawnPool>();

        // A pool whose object went with its scene is made again.
        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                if (!m_pools.TryGetValue(poolName, out pool) || pool == null)
                {
                    pool = new GameObject(poolName).AddComponent<SpawnPool>();
                    pool.poolName = poolName;
                    m_pools[poolName] = pool;
                }
                return pool;
            }
        }
    }
}
