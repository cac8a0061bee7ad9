using System.Collections.Generic;
using GameNetcodeStuff;
using UnityEngine;

namespace TelviTor
{
    /// <summary>
    /// What the weapons can hit: the round's living players other than the shooter and its living
    /// enemies, and the hit that each kind takes.
    /// </summary>
    internal static class WeaponTargets
    {
        // How far from a shot's line, or from a projectile's path, a target may stand and still be hit.
        public const float Reach = 1f;

        public static List<Component> Living(PlayerControllerB shooter)
        {
            var targets = new List<Component>();
            foreach (PlayerControllerB player in StartOfRound.Instance.allPlayerScripts)
            {
                if (player != shooter && !player.isPlayerDead)
                {
                    targets.Add(player);
                }
            }
            foreach (EnemyAI enemy in RoundManager.Instance.SpawnedEnemies)
            {
                if (!enemy.isEnemyDead)
                {
                    targets.Add(enemy);
                }
            }
            return targets;
        }

        // How far ahead of the barrel the point lies: below 0 when it lies behind the barrel, farther
        // ahead than length, or more than halfWidth away from the barrel's forward line.
        public static float Along(Transform barrel, float length, float halfWidth, Vector3 point)
        {
            Vector3 offset = point - barrel.position;
            float along = Vector3.Dot(offset, barrel.forward);
            bool inside = along <= length && (offset - barrel.forward * along).magnitude <= halfWidth;
            return inside ? along : -1f;
        }

        // Players take damage through the game's damage call, enemies the force of its hit call.
        public static void Hit(Component target, int playerDamage, int entityDamage, PlayerControllerB shooter)
        {
            if (target is PlayerControllerB player)
            {
                player.DamagePlayer(playerDamage);
            }
            else
            {
                ((EnemyAI)target).HitEnemy(entityDamage, shooter);
            }
        }
    }
}
