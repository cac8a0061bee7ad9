using GameNetcodeStuff;
using UnityEngine;

namespace TelviTor
{
    /// <summary>
    /// A weapon that fires while its button is held, spending its ammo in seconds, and hits every
    /// living target inside its hitbox once per damage interval.
    /// </summary>
    public class ContinuousWeaponComponent : MonoBehaviour
    {
        public float maxAmmoSeconds;
        public float currentAmmo;
        public float hitboxWidth;
        public float hitboxLength;
        public int playerDamage;
        public int entityDamage;
        public float damageInterval;
        public AudioClip firingSound;
        public GameObject shootParticlePrefab;
        public Transform barrelLocation;

        private bool firing;
        private PlayerControllerB shooter;
        private float sinceLastDamage;
        private AudioSource loopSource;
        private GameObject particle;

        // The button down starts firing, while there is ammo; the button up stops it.
        public void SetFiring(bool buttonDown, PlayerControllerB holder)
        {
            if (!buttonDown)
            {
                StopFiring();
                return;
            }
            if (firing || currentAmmo <= 0f)
            {
                return;
            }
            firing = true;
            shooter = holder;
            sinceLastDamage = 0f;
            if (firingSound != null)
            {
                if (loopSource == null)
                {
                    loopSource = gameObject.AddComponent<AudioSource>();
                }
                loopSource.clip = firingSound;
                loopSource.loop = true;
                loopSource.Play();
            }
            if (shootParticlePrefab != null)
            {
                particle = Instantiate(shootParticlePrefab, barrelLocation);
            }
        }

        private void StopFiring()
        {
            firing = false;
            if (loopSource != null)
            {
                loopSource.Stop();
            }
            if (particle != null)
            {
                Destroy(particle);
                particle = null;
            }
        }

        private void Update()
        {
            if (!firing)
            {
                return;
            }
            currentAmmo -= Time.deltaTime;
            sinceLastDamage += Time.deltaTime;
            // The remainder is kept, so damage comes at the same rate whatever the frame length.
            while (sinceLastDamage >= damageInterval)
            {
                sinceLastDamage -= damageInterval;
                foreach (Component target in WeaponTargets.Living(shooter))
                {
                    if (WeaponTargets.Along(barrelLocation, hitboxLength, hitboxWidth / 2f, target.transform.position) >= 0f)
                    {
                        WeaponTargets.Hit(target, playerDamage, entityDamage, shooter);
                    }
                }
            }
            if (currentAmmo <= 0f)
            {
                currentAmmo = 0f;
                StopFiring();
            }
        }
    }
}
