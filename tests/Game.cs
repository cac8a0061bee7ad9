using System;
using System.Linq;
using Dawn;
using GameNetcodeStuff;
using UnityEngine;
using Xunit;

// The plug-in, its patches and the round are process-wide, as in the game.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TelviTor.Tests
{
    /// <summary>
    /// The game's part: the plug-in loaded once as the host loads it, and rounds with players,
    /// enemies and items spawned from the loaded prefabs.
    /// </summary>
    internal static class Game
    {
        static Game()
        {
            new GameObject().AddComponent<Plugin>();
            new GameObject().AddComponent<StartOfRound>();
            new GameObject().AddComponent<RoundManager>();
        }

        public static GameObject Prefab(string key)
        {
            return DawnLib.Items.Single(item => item.Key.ToString() == "melmetec:" + key).Item.spawnPrefab;
        }

        // A new round whose first player stands at the origin, facing +z.
        public static PlayerControllerB NewRound()
        {
            StartOfRound.Instance.allPlayerScripts = new PlayerControllerB[0];
            RoundManager.Instance.SpawnedEnemies.Clear();
            return Player(0f, 0f);
        }

        public static PlayerControllerB Player(float x, float z)
        {
            PlayerControllerB player = new GameObject().AddComponent<PlayerControllerB>();
            player.transform.position = new Vector3(x, 0f, z);
            StartOfRound.Instance.allPlayerScripts = StartOfRound.Instance.allPlayerScripts.Append(player).ToArray();
            return player;
        }

        public static EnemyAI Enemy(float x, float y, float z)
        {
            EnemyAI enemy = new GameObject().AddComponent<EnemyAI>();
            enemy.enemyHP = 1000;
            enemy.transform.position = new Vector3(x, y, z);
            RoundManager.Instance.SpawnedEnemies.Add(enemy);
            return enemy;
        }

        // Spawns the item from its prefab, as the game does, into the player's slot and hands.
        public static GrabbableObject Hold(PlayerControllerB player, string key, int slot = 0)
        {
            GrabbableObject item = UnityEngine.Object.Instantiate(Prefab(key)).GetComponent<GrabbableObject>();
            item.playerHeldBy = player;
            player.ItemSlots[slot] = item;
            return item;
        }

        public static void Use(GrabbableObject item, int times = 1)
        {
            for (int i = 0; i < times; i++)
            {
                item.ItemActivate(true);
            }
        }

        public static void Frames(float seconds)
        {
            const float frame = 0.0625f;
            for (int i = 0; i < (int)Math.Round(seconds / frame); i++)
            {
                Time.Step(frame);
            }
        }
    }
}
