// Stand-in for PathologicalGames PoolManager (the pools by name; the plug-in cannot run here).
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
        internal readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        internal SpawnPoolsDict()
        {
            Engine.Resetting += pools.Clear;
        }

        public SpawnPool this[string key]
        {
            get { return pools[key]; }
        }
    }
}
