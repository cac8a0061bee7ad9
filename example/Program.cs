using System;
using Dawn;
using LethalLib.Modules;
using UnityEngine;

namespace TelviTor.Example
{
    /// <summary>
    /// The host's part: loads the plug-in as BepInEx would, then prints what it registered.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // BepInEx creates the plug-in on a GameObject, and Unity then runs its Awake.
            new GameObject().AddComponent<Plugin>();
            foreach (DawnItemInfo item in DawnLib.Items)
            {
                Console.WriteLine($"{item.Key} {(item.GlobalWeight.HasValue ? item.GlobalWeight.ToString() : "no scrap")}");
            }
            Console.WriteLine($"{NetworkPrefabs.Prefabs.Count} network prefabs");
        }
    }
}
