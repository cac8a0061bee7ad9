// Stand-in for LethalLib: the network prefab registry, kept where the host can read it.
using System.Collections.Generic;
using UnityEngine;

namespace LethalLib.Modules
{
    /// <summary>
    /// The prefabs registered for the network.
    /// </summary>
    public static class NetworkPrefabs
    {
        public static readonly List<GameObject> Prefabs = new List<GameObject>();

        public static void RegisterNetworkPrefab(GameObject prefab)
        {
            Prefabs.Add(prefab);
        }
    }
}
