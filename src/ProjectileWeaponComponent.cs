using System;
using System.Collections.Generic;
using GameNetcodeStuff;
using UnityEngine;

namespace TelviTor
{
    /// <summary>
    /// A weapon that launches one projectile a use, while ammo lasts and once its cooldown has
    /// passed. The projectile flies, may steer, and explodes at the first living target it reaches.
    /// </summary>
    public class ProjectileWeaponComponent : MonoBehaviour
    {
        public int ammo;
        public float fireCooldown;
        public float projectileSpeed;
        public float projectileGravity;
        public AudioClip shootSound;
        public GameObject shootParticlePrefab;
        public GameObject projectileModelPrefab;
        public GameObject projectileParticlePrefab;
        public AudioClip projectileLoopSound;
        public GameObject impactParticlePrefab;
        public AudioClip impactSound;
        public int impactDamagePlayer;
        public int impactDamageEntity;
        public float explosionRadius;
        public int explosionDamagePlayer;
        public int explosionDamageEntity;
        public float trackingRange;
        public float trackingStrength;
        public Transform barrelLocation;

        private float cooldownLeft;

        public void Launch(PlayerControllerB holder)
        {
            if (ammo <= 0 || cooldownLeft > 0f)
            {
                return;
            }
            ammo--;
            cooldownLeft = fireCooldown;
            if (shootSound != null)
            {
                AudioSource.PlayClipAtPoint(shootSound, barrelLocation.position);
            }
            if (shootParticlePrefab != null)
            {
                Instantiate(shootParticlePrefab, barrelLocation);
            }

            GameObject body = projectileModelPrefab != null ? Instantiate(projectileModelPrefab) : new GameObject();
            body.transform.position = barrelLocation.position;
            body.transform.forward = barrelLocation.forward;
            if (projectileParticlePrefab != null)
            {
                Instantiate(projectileParticlePrefab, body.transform);
            }
            if (projectileLoopSound != null)
            {
                AudioSource loop = body.AddComponent<AudioSource>();
                loop.clip = projectileLoopSound;
                loop.loop = true;
                loop.Play();
            }
            Projectile projectile = body.AddComponent<Projectile>();
            projectile.weapon = this;
            projectile.shooter = holder;
            projectile.velocity = barrelLocation.forward * projectileSpeed;
        }

        private void Update()
        {
            cooldownLeft -= Time.deltaTime;
        }
    }

    /// <summary>
    /// A projectile in flight, with its weapon's settings and its shooter.
    /// </summary>
    internal class Projectile : MonoBehaviour
    {
        // Normal gravity, in metres per second per second, that projectileGravity scales.
        private const float Gravity = 9.81f;
        // A projectile that reaches nothing is removed after this many seconds.
        private const float MaxFlightSeconds = 10f;

        public ProjectileWeaponComponent weapon;
        public PlayerControllerB shooter;
        public Vector3 velocity;
        private float flightSeconds;

        private void Update()
        {
            Vector3 position = transform.position;
            List<Component> targets = WeaponTargets.Living(shooter);
            velocity.y -= weapon.projectileGravity * Gravity * Time.deltaTime;
            if (weapon.trackingRange > 0f && weapon.trackingStrength > 0f)
            {
                Component nearest = null;
                float nearestDistance = weapon.trackingRange;
                foreach (Component target in targets)
                {
                    float distance = Vector3.Distance(target.transform.position, position);
                    if (distance <= nearestDistance)
                    {
                        nearest = target;
                        nearestDistance = distance;
                    }
                }
                if (nearest != null)
                {
                    // A higher strength turns the flight toward the target faster, at the same speed.
                    Vector3 toTarget = (nearest.transform.position - position).normalized;
                    velocity = (velocity.normalized + toTarget * (weapon.trackingStrength * Time.deltaTime)).normalized * velocity.magnitude;
                }
            }

            // The whole of this frame's path is checked, so a fast projectile cannot pass through a target.
            Vector3 step = velocity * Time.deltaTime;
            foreach (Component target in targets)
            {
                float share = Math.Max(0f, Math.Min(1f, Vector3.Dot(target.transform.position - position, step) / Vector3.Dot(step, step)));
                Vector3 point = position + step * share;
                if (Vector3.Distance(point, target.transform.position) <= WeaponTargets.Reach)
                {
                    Explode(target, point);
                    return;
                }
            }
            transform.position = position + step;
            flightSeconds += Time.deltaTime;
            if (flightSeconds >= MaxFlightSeconds)
            {
                Destroy(gameObject);
            }
        }

        // The target reached takes the impact; every living target within the radius, that one
        // included, takes the explosion.
        private void Explode(Component reached, Vector3 point)
        {
            WeaponTargets.Hit(reached, weapon.impactDamagePlayer, weapon.impactDamageEntity, shooter);
            foreach (Component target in WeaponTargets.Living(shooter))
            {
                if (Vector3.Distance(target.transform.position, point) <= weapon.explosionRadius)
                {
                    WeaponTargets.Hit(target, weapon.explosionDamagePlayer, weapon.explosionDamageEntity, shooter);
                }
            }
            if (weapon.impactParticlePrefab != null)
            {
                GameObject effect = Instantiate(weapon.impactParticlePrefab);
                effect.transform.position = point;
            }
            if (weapon.impactSound != null)
            {
                AudioSource.PlayClipAtPoint(weapon.impactSound, point);
            }
            Destroy(gameObject);
        }
    }
}
