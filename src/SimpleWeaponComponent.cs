/*
 * Fires one shot per call: spends one ammo, plays the optional sound and barrel particle, then
 * hits the living target lying closest ahead of the barrel within WeaponTargets.Reach of its
 * forward line.
 */
using GameNetcodeStuff;
using UnityEngine;

namespace TelviTor
{
    /// <summary>
    /// A weapon that fires one shot a use, while ammo lasts, at the nearest living target on the
    /// barrel's forward line.
    /// </summary>
    public class SimpleWeaponComponent : MonoBehaviour
    {
        public int ammo;
        public int playerDamage;
        public int entityDamage;
        public AudioClip shootSound;
        public GameObject shootParticlePrefab;
        public Transform barrelLocation;

        public void Fire(PlayerControllerB holder)
        {
            // With no ammo the call ends before any sound, particle or hit.
            if (ammo <= 0)
            {
                return;
            }
            ammo--;
            if (shootSound != null)
            {
                AudioSource.PlayClipAtPoint(shootSound, barrelLocation.position);
            }
            if (shootParticlePrefab != null)
            {
                Instantiate(shootParticlePrefab, barrelLocation);
            }

            Component nearest = null;
            float nearestAlong = float.PositiveInfinity;
            foreach (Component target in WeaponTargets.Living(holder))
            {
                // Length is unbounded, so Along returns -1 only for targets behind the barrel or
                // off the line; with targets 5 and 12 ahead, the one at 5 wins, and on a tie the
                // first listed stays.
                float along = WeaponTargets.Along(barrelLocation, float.PositiveInfinity, WeaponTargets.Reach, target.transform.position);
                if (along >= 0f && along < nearestAlong)
                {
                    nearest = target;
                    nearestAlong = along;
                }
            }
            if (nearest != null)
            {
                WeaponTargets.Hit(nearest, playerDamage, entityDamage, holder);
            }
        }
    }
}
