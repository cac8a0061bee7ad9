/*
 * Loads this plugin's scrap items from an asset bundle beside the plugin assembly and registers
 * them with the game when BepInEx starts the plugin. Awake first turns the WeaponSpawnMultiplier
 * config entry into one integer weight through ReadWeaponSpawnWeight. It then applies Harmony
 * patches, loads 24 Item assets, and adds damage or weapon components with fixed values to the
 * spawn prefabs of eleven of them. All 24 prefabs are registered as network prefabs and defined
 * with DawnLib: the nine weapon items go through RegisterWeapon with the computed weight, and the
 * other fifteen get a fixed weight of 100. Components are set on the prefabs before registration,
 * so registered and spawned copies carry them.
 */
using BepInEx;
using BepInEx.Configuration;
using UnityEngine;
using Dawn; // Include DawnLib's namespace
using HarmonyLib;
using LethalLib.Modules;        // For Network
using System.IO;
using System;                    // Math.Round / Min overloads

namespace TelviTor
{
    /// <summary>
    /// The identifier string here is also used as the Harmony instance id below. BepInProcess
    /// limits loading to the named game executable, so BepInEx skips this plugin in any other
    /// process.
    /// </summary>
    [BepInPlugin("com.melmetec.telvitor", "TelviTor", "1.0.0")]
    [BepInProcess("Lethal Company.exe")]
    public class Plugin : BaseUnityPlugin
    {
        /// <summary>
        /// One instance per plugin. PatchAll in Awake applies every Harmony patch class in this
        /// assembly under this id, which matches the plugin identifier.
        /// </summary>
        private readonly Harmony harmony = new Harmony("com.melmetec.telvitor");
        /// <summary>
        /// Keys are namespaced under "melmetec". Each item key passed to DefineItem must be unique
        /// within that namespace.
        /// </summary>
        public static readonly NamespacedKey<DawnItemInfo> MyScrapKey = NamespacedKey<DawnItemInfo>.From("melmetec", "custom_scrap");

        // Base weight for the default 1.0× multiplier (scaled by WeaponSpawnMultiplier).
        private const int BaseWeaponSpawnWeight = 50;

        // Reads config and converts to weight. Returning 0 is interpreted as "don't let this weapon spawn as scrap".
        private int ReadWeaponSpawnWeight()
        {
            // Read config value (restart to apply).
            float multiplier = Config.Bind(
                "Spawning",
                "WeaponSpawnMultiplier",
                1f,
                "Scales natural scrap spawn weights for TelviTor's ranged weapons. " +
                "1 = default (50 per weapon); 0 = disabled; 0.5 = half weight; 2 = double weight. " +
                "Positive weights are rounded to whole numbers (minimum 1). Restart the game to apply."
            ).Value;

            // Config.Bind returns the stored value, or 1 when the entry is new, but a hand-edited
            // file can hold NaN or Infinity. NaN would pass unchanged through Round, Max and Min
            // into the int cast, so both cases fall back to 1, which gives weight 50.
            if (float.IsNaN(multiplier) || float.IsInfinity(multiplier))
            {
                Logger.LogWarning("WeaponSpawnMultiplier must be finite; using 1.");
                multiplier = 1f;
            }

            // Zero and every negative value mean disabled. Returning 0 makes RegisterWeapon skip
            // the scrap definition, so the weapons are still defined with DawnLib but get no spawn
            // weight.
            if (multiplier <= 0f) return 0;

            // Compute weight, to the nearest integer.
            double computed = Math.Round(BaseWeaponSpawnWeight * (double)multiplier, MidpointRounding.AwayFromZero);
            // Worked values: 0.5 gives 25, 0.25 gives 12.5, which rounds away from zero to 13, and
            // 0.005 gives about 0.25, which rounds to 0 and is lifted to 1 by Max, so any positive
            // multiplier keeps the weapons spawnable. Min caps very large multipliers, for example
            // 1e7 gives 500000000 and is cut to 134217727, which keeps the cast inside int range.
            return (int)Math.Min(134217727d, Math.Max(1d, computed));
        }

        // Helper: register a weapon item with its configured spawn weight.
        private static void RegisterWeapon(string key, Item item, int weight)
        {
            // DefineItem runs whatever the weight is, so the item is defined with DawnLib even
            // when spawning is disabled. Only the scrap part below depends on the weight.
            DawnLib.DefineItem(
                NamespacedKey<DawnItemInfo>.From("melmetec", key),
                item,
                builder =>
                {
                    // Only a positive weight gets a scrap definition. ReadWeaponSpawnWeight
                    // returns 0 when disabled and at least 1 otherwise, so this branch is where
                    // the disable setting takes effect.
                    if (weight > 0)
                    {
                        builder.DefineScrap(scrap =>
                        {
                            // The single configured weight is passed as the global weight. At the
                            // default multiplier that is 50, half the fixed 100 that Awake gives
                            // the non-weapon items.
                            scrap.SetWeights(weights => weights.SetGlobalWeight(weight));
                        });
                    }
                });
        }

        /// <summary>
        /// Nothing here catches exceptions. A missing bundle file or asset surfaces as an exception
        /// at its first use, and the rest of Awake, including later registrations, does not run.
        /// </summary>
        private void Awake()
        {
            Logger.LogInfo("TelviTor has started loading!");

            // ---------------- Config ----------------
            int weaponSpawnWeight = ReadWeaponSpawnWeight();
            // The weight is read once and passed to every RegisterWeapon call, so all nine weapons
            // share one value. A changed config entry takes effect only on the next start.
            Logger.LogInfo($"Ranged weapon scrap spawn weight: {weaponSpawnWeight} per item.");

            // ---------------- Harmony ----------------
            harmony.PatchAll();

            // ---------------- Asset bundle ----------------
            AssetBundle bundle = AssetBundle.LoadFromFile(Path.Combine(Path.GetDirectoryName(Info.Location), "telvitor_bundle"));

            // Load items from bundle
            Item laurentScrapItem = bundle.LoadAsset<Item>("Assets/LaurentScrap/LaurentScrap.asset");
            // Each path must match the asset's path inside the bundle exactly. LoadAsset returns
            // null for an unknown path, so a wrong path fails later, at the first access to that
            // item's spawnPrefab or fields, not on this line.
            Item goldMacronScrapItem = bundle.LoadAsset<Item>("Assets/GoldMacronScrap/GoldMacronScrap.asset");
            Item lorisFigurineScrapItem = bundle.LoadAsset<Item>("Assets/LorisFigurineScrap/LorisFigurineScrap.asset");
            Item meopaSkullScrapItem = bundle.LoadAsset<Item>("Assets/MeopaSkullScrap/MeopaSkullScrap.asset");
            Item katzenHelmetScrapItem = bundle.LoadAsset<Item>("Assets/KatzenHelmetScrap/KatzenHelmetScrap.asset");
            Item medievalShieldScrapItem = bundle.LoadAsset<Item>("Assets/MedievalShieldScrap/MedievalShieldScrap.asset");
            Item lorisKatanaScrapItem = bundle.LoadAsset<Item>("Assets/LorisKatanaScrap/LorisKatanaScrap.asset");
            // This item and the eight other weapon items loaded below are the ones that later get
            // weapon components, saveItemVariable and the configurable weight.
            Item goldenLugerScrapItem = bundle.LoadAsset<Item>("Assets/GoldenLugerScrap/GoldenLugerScrap.asset");
            Item cromwellHeadScrapItem = bundle.LoadAsset<Item>("Assets/CromwellHeadScrap/CromwellHeadScrap.asset");
            Item katzenRailgunScrapItem = bundle.LoadAsset<Item>("Assets/KatzenRailgunScrap/KatzenRailgunScrap.asset");
            Item katzenFlamethrowerScrapItem = bundle.LoadAsset<Item>("Assets/KatzenFlamethrowerScrap/KatzenFlamethrowerScrap.asset");
            Item katzenLaserScrapItem = bundle.LoadAsset<Item>("Assets/KatzenLaserScrap/KatzenLaserScrap.asset");
            Item katzenBolterScrapItem = bundle.LoadAsset<Item>("Assets/KatzenBolterScrap/KatzenBolterScrap.asset");
            Item katzenHeavyFlamethrowerScrapItem = bundle.LoadAsset<Item>("Assets/KatzenHeavyFlamethrowerScrap/KatzenHeavyFlamethrowerScrap.asset");
            Item pimousseBustScrapItem = bundle.LoadAsset<Item>("Assets/PimousseBustScrap/PimousseBustScrap.asset");
            Item blueChickenScrapItem = bundle.LoadAsset<Item>("Assets/BlueChickenScrap/BlueChickenScrap.asset");
            Item lostGourdScrapItem = bundle.LoadAsset<Item>("Assets/LostGourdScrap/LostGourdScrap.asset");
            Item forestPlushieScrapItem = bundle.LoadAsset<Item>("Assets/ForestPlushieScrap/ForestPlushieScrap.asset");
            Item sonicPlushieScrapItem = bundle.LoadAsset<Item>("Assets/SonicPlushieScrap/SonicPlushieScrap.asset");
            Item petainPlateScrapItem = bundle.LoadAsset<Item>("Assets/PetainPlateScrap/PetainPlateScrap.asset");
            Item blahajPlushieScrapItem = bundle.LoadAsset<Item>("Assets/BlahajPlushieScrap/BlahajPlushieScrap.asset");
            Item katzenAMRScrapItem = bundle.LoadAsset<Item>("Assets/KatzenAMRScrap/KatzenAMRScrap.asset");
            Item katzenRecoillessScrapItem = bundle.LoadAsset<Item>("Assets/KatzenRecoillessScrap/KatzenRecoillessScrap.asset");
            Item katzenSpearScrapItem = bundle.LoadAsset<Item>("Assets/KatzenSpearScrap/KatzenSpearScrap.asset");

            // Set only on the nine items that receive weapon components below. The other fifteen
            // keep whatever value their bundle asset holds.
            goldenLugerScrapItem.saveItemVariable = true;
            katzenRailgunScrapItem.saveItemVariable = true;
            katzenFlamethrowerScrapItem.saveItemVariable = true;
            katzenLaserScrapItem.saveItemVariable = true;
            katzenBolterScrapItem.saveItemVariable = true;
            katzenHeavyFlamethrowerScrapItem.saveItemVariable = true;
            katzenAMRScrapItem.saveItemVariable = true;
            katzenRecoillessScrapItem.saveItemVariable = true;
            katzenSpearScrapItem.saveItemVariable = true;

            // AddComponent acts on the prefab asset itself, so each instance later spawned from
            // spawnPrefab is a copy that carries this component and the value set here.
            DamageModifierComponent katzenHelmetModifier = katzenHelmetScrapItem.spawnPrefab.AddComponent<DamageModifierComponent>();
            // This is a multiplier, unlike the shield's flat value: the helmet takes 0.3 of each
            // hit away, so a hit of 50 becomes 35.
            katzenHelmetModifier.damageReductionMultiplier = 0.3f;

            // A flat amount of 15, in contrast to the helmet's 0.3 multiplier. How it is applied
            // to a hit is up to the component's own code.
            FlatDamageModifierComponent medievalShieldModifier = medievalShieldScrapItem.spawnPrefab.AddComponent<FlatDamageModifierComponent>();
            medievalShieldModifier.flatDamageReduction = 15;

            // First of three single-shot setups, with the railgun and bolter below, that follow
            // one pattern: round count, damage split between players and other entities, a clip
            // and particle from the item's own bundle folder, and a barrel transform.
            SimpleWeaponComponent weapon = goldenLugerScrapItem.spawnPrefab.AddComponent<SimpleWeaponComponent>();

            // Six rounds at 30 player and 2 entity damage. Compare 2 rounds at 150 and 20 for the
            // railgun, and 8 rounds at 50 and 3 for the bolter.
            weapon.ammo = 6;
            weapon.playerDamage = 30;
            weapon.entityDamage = 2;

            // Both assets are reused below. The clip becomes the AMR's shot sound, and the
            // particle becomes the in-flight particle of all three projectile weapons.
            AudioClip shootSound = bundle.LoadAsset<AudioClip>("Assets/GoldenLugerScrap/GoldenLugerShot.mp3");
            GameObject particleEffect = bundle.LoadAsset<GameObject>("Assets/GoldenLugerScrap/GoldenLugerParticle.prefab");

            weapon.shootSound = shootSound;
            weapon.shootParticlePrefab = particleEffect;

            // Transform.Find looks for a child named BarrelTip. When the prefab has none, the
            // prefab's root transform is assigned instead, so barrelLocation is never left null.
            var goldenTip = goldenLugerScrapItem.spawnPrefab.transform.Find("BarrelTip");
            weapon.barrelLocation = goldenTip != null ? goldenTip : goldenLugerScrapItem.spawnPrefab.transform;

            // Railgun setup: the fewest rounds and the highest per-shot damage of the single-shot
            // weapons, with assets from its own folder.
            SimpleWeaponComponent weapon2 = katzenRailgunScrapItem.spawnPrefab.AddComponent<SimpleWeaponComponent>();

            weapon2.ammo = 2;
            weapon2.playerDamage = 150;
            weapon2.entityDamage = 20;

            AudioClip shootSound2 = bundle.LoadAsset<AudioClip>("Assets/KatzenRailgunScrap/KatzenRailgunShot.mp3");
            GameObject particleEffect2 = bundle.LoadAsset<GameObject>("Assets/KatzenRailgunScrap/KatzenRailgunParticle.prefab");

            weapon2.shootSound = shootSound2;
            weapon2.shootParticlePrefab = particleEffect2;

            var railgunTip = katzenRailgunScrapItem.spawnPrefab.transform.Find("BarrelTip");
            weapon2.barrelLocation = railgunTip != null ? railgunTip : katzenRailgunScrapItem.spawnPrefab.transform;

            // The particle loaded for this weapon is also assigned as the shoot particle of all
            // three projectile weapons below, so replacing it changes their shots too.
            SimpleWeaponComponent weapon3 = katzenBolterScrapItem.spawnPrefab.AddComponent<SimpleWeaponComponent>();

            weapon3.ammo = 8;
            weapon3.playerDamage = 50;
            weapon3.entityDamage = 3;

            AudioClip shootSound3 = bundle.LoadAsset<AudioClip>("Assets/KatzenBolterScrap/KatzenBolterShot.mp3");
            GameObject particleEffect3 = bundle.LoadAsset<GameObject>("Assets/KatzenBolterScrap/KatzenBolterParticle.prefab");

            weapon3.shootSound = shootSound3;
            weapon3.shootParticlePrefab = particleEffect3;

            var bolterTip = katzenBolterScrapItem.spawnPrefab.transform.Find("BarrelTip");
            weapon3.barrelLocation = bolterTip != null ? bolterTip : katzenBolterScrapItem.spawnPrefab.transform;

            // Continuous weapons hold ammo as seconds rather than rounds, and are set up with a
            // hitbox width and length plus a damage interval instead of per-shot values.
            ContinuousWeaponComponent weapon4 = katzenFlamethrowerScrapItem.spawnPrefab.AddComponent<ContinuousWeaponComponent>();

            // currentAmmo equals maxAmmoSeconds, so the prefab starts full. Each of the three
            // continuous weapons sets both, and they should be changed together.
            weapon4.maxAmmoSeconds = 15f;
            weapon4.currentAmmo = 15f;
            weapon4.hitboxWidth = 0.5f;
            weapon4.hitboxLength = 5f;
            weapon4.playerDamage = 5;
            weapon4.entityDamage = 1;
            // The plain flamethrower uses a 0.5 by 5 hitbox, a 15-second pool and a 0.5 interval.
            // The heavy variant keeps the same damage and interval with a larger hitbox.
            weapon4.damageInterval = 0.50f;

            AudioClip shootSound4 = bundle.LoadAsset<AudioClip>("Assets/KatzenFlamethrowerScrap/KatzenFlamethrowerSound.mp3");
            GameObject particleEffect4 = bundle.LoadAsset<GameObject>("Assets/KatzenFlamethrowerScrap/KatzenFlamethrowerParticle.prefab");

            weapon4.firingSound = shootSound4;
            weapon4.shootParticlePrefab = particleEffect4;

            var flamethrowerTip = katzenFlamethrowerScrapItem.spawnPrefab.transform.Find("BarrelTip");
            weapon4.barrelLocation = flamethrowerTip != null ? flamethrowerTip : katzenFlamethrowerScrapItem.spawnPrefab.transform;

            // Laser setup: the narrowest (0.2) and longest (50) hitbox of the three, the smallest
            // pool (6 seconds) and the shortest interval (0.33), with the same 5 and 1 damage.
            ContinuousWeaponComponent weapon5 = katzenLaserScrapItem.spawnPrefab.AddComponent<ContinuousWeaponComponent>();

            weapon5.maxAmmoSeconds = 6f;
            weapon5.currentAmmo = 6f;
            weapon5.hitboxWidth = 0.2f;
            weapon5.hitboxLength = 50f;
            weapon5.playerDamage = 5;
            weapon5.entityDamage = 1;
            weapon5.damageInterval = 0.33f;

            AudioClip shootSound5 = bundle.LoadAsset<AudioClip>("Assets/KatzenLaserScrap/KatzenLaserSound.mp3");
            GameObject particleEffect5 = bundle.LoadAsset<GameObject>("Assets/KatzenLaserScrap/KatzenLaserParticle.prefab");

            weapon5.firingSound = shootSound5;
            weapon5.shootParticlePrefab = particleEffect5;

            var laserTip = katzenLaserScrapItem.spawnPrefab.transform.Find("BarrelTip");
            weapon5.barrelLocation = laserTip != null ? laserTip : katzenLaserScrapItem.spawnPrefab.transform;

            // Heavy variant: the widest hitbox (1 by 15) and a 12-second pool, between the laser's
            // 6 and the plain flamethrower's 15.
            ContinuousWeaponComponent weapon6 = katzenHeavyFlamethrowerScrapItem.spawnPrefab.AddComponent<ContinuousWeaponComponent>();

            weapon6.maxAmmoSeconds = 12f;
            weapon6.currentAmmo = 12f;
            weapon6.hitboxWidth = 1f;
            weapon6.hitboxLength = 15f;
            weapon6.playerDamage = 5;
            weapon6.entityDamage = 1;
            weapon6.damageInterval = 0.50f;

            AudioClip shootSound6 = bundle.LoadAsset<AudioClip>("Assets/KatzenHeavyFlamethrowerScrap/KatzenHeavyFlamethrowerSound.mp3");
            GameObject particleEffect6 = bundle.LoadAsset<GameObject>("Assets/KatzenHeavyFlamethrowerScrap/KatzenHeavyFlamethrowerParticle.prefab");

            weapon6.firingSound = shootSound6;
            weapon6.shootParticlePrefab = particleEffect6;

            var heavyFlamethrowerTip = katzenHeavyFlamethrowerScrapItem.spawnPrefab.transform.Find("BarrelTip");
            weapon6.barrelLocation = heavyFlamethrowerTip != null ? heavyFlamethrowerTip : katzenHeavyFlamethrowerScrapItem.spawnPrefab.transform;

            // Projectile weapons are configured with a model prefab, launch and impact effects,
            // direct-hit and explosion damage, and tracking values instead of per-shot hit damage.
            ProjectileWeaponComponent weapon7 = katzenAMRScrapItem.spawnPrefab.AddComponent<ProjectileWeaponComponent>();

            // The other two projectile weapons load the same impact clip and impact particle again
            // from these AMR paths.
            AudioClip impactSoundAMR = bundle.LoadAsset<AudioClip>("Assets/KatzenAMRScrap/KatzenAMRImpactExplosion.mp3");
            GameObject impactParticleAMR = bundle.LoadAsset<GameObject>("Assets/KatzenAMRScrap/KatzenAMRImpactParticle.prefab");
            GameObject projectileModelAMR = bundle.LoadAsset<GameObject>("Assets/KatzenAMRScrap/KatzenAMRBullet.prefab");

            weapon7.ammo = 2;
            weapon7.fireCooldown = 1.5f;
            weapon7.projectileSpeed = 20f;
            weapon7.projectileGravity = 0f;
            // Reuses the clip loaded for the first single-shot weapon instead of a clip of its
            // own. Changing that load changes this weapon's sound too.
            weapon7.shootSound = shootSound;
            weapon7.shootParticlePrefab = weapon3.shootParticlePrefab;
            weapon7.projectileModelPrefab = projectileModelAMR;
            weapon7.projectileParticlePrefab = particleEffect;
            // Set to null on all three projectile weapons, so none of them gets a loop clip.
            weapon7.projectileLoopSound = null;
            weapon7.impactParticlePrefab = impactParticleAMR;
            weapon7.impactSound = impactSoundAMR;
            // All three projectile weapons share this damage block: 500 and 50 on a direct impact,
            // 90 and 20 within a 5-unit explosion radius. Only speed, gravity, sounds, model and
            // tracking differ between them.
            weapon7.impactDamagePlayer = 500;
            weapon7.impactDamageEntity = 50;
            weapon7.explosionRadius = 5f;
            weapon7.explosionDamagePlayer = 90;
            weapon7.explosionDamageEntity = 20;
            // Tracking is 15 range and 5 strength here. The recoilless sets both to 0, and the
            // spear uses 20 and 20.
            weapon7.trackingRange = 15f;
            weapon7.trackingStrength = 5f;

            var amrTip = katzenAMRScrapItem.spawnPrefab.transform.Find("BarrelTip");
            weapon7.barrelLocation = amrTip != null ? amrTip : katzenAMRScrapItem.spawnPrefab.transform;

            // Second projectile weapon: the fastest projectile (200) and the only one with
            // non-zero gravity (0.5).
            ProjectileWeaponComponent weapon8 = katzenRecoillessScrapItem.spawnPrefab.AddComponent<ProjectileWeaponComponent>();

            // Loaded from the AMR folder by the same paths used above, so the impact sound and
            // particle match the AMR's.
            AudioClip impactSoundRecoilless = bundle.LoadAsset<AudioClip>("Assets/KatzenAMRScrap/KatzenAMRImpactExplosion.mp3");
            AudioClip launchSoundRecoilless = bundle.LoadAsset<AudioClip>("Assets/KatzenRecoillessScrap/KatzenRecoillessLaunchSound.mp3");
            GameObject impactParticleRecoilless = bundle.LoadAsset<GameObject>("Assets/KatzenAMRScrap/KatzenAMRImpactParticle.prefab");
            GameObject projectileModelRecoilless = bundle.LoadAsset<GameObject>("Assets/KatzenRecoillessScrap/KatzenRecoillessBullet_Model.prefab");

            weapon8.ammo = 2;
            weapon8.fireCooldown = 1.5f;
            weapon8.projectileSpeed = 200f;
            weapon8.projectileGravity = 0.5f;
            // Uses its own launch clip from its folder, unlike the AMR, which borrows a
            // single-shot weapon's clip.
            weapon8.shootSound = launchSoundRecoilless;
            weapon8.shootParticlePrefab = weapon3.shootParticlePrefab;
            weapon8.projectileModelPrefab = projectileModelRecoilless;
            weapon8.projectileParticlePrefab = particleEffect;
            weapon8.projectileLoopSound = null;
            weapon8.impactParticlePrefab = impactParticleRecoilless;
            weapon8.impactSound = impactSoundRecoilless;
            weapon8.impactDamagePlayer = 500;
            weapon8.impactDamageEntity = 50;
            weapon8.explosionRadius = 5f;
            weapon8.explosionDamagePlayer = 90;
            weapon8.explosionDamageEntity = 20;
            // Both tracking values are zero here, the only projectile weapon set that way.
            weapon8.trackingRange = 0f;
            weapon8.trackingStrength = 0;

            var recoillessTip = katzenRecoillessScrapItem.spawnPrefab.transform.Find("BarrelTip");
            weapon8.barrelLocation = recoillessTip != null ? recoillessTip : katzenRecoillessScrapItem.spawnPrefab.transform;

            // Third projectile weapon: speed 100, no gravity, and the largest tracking values of
            // the three (range 20, strength 20).
            ProjectileWeaponComponent weapon9 = katzenSpearScrapItem.spawnPrefab.AddComponent<ProjectileWeaponComponent>();

            AudioClip impactSoundSpear = bundle.LoadAsset<AudioClip>("Assets/KatzenAMRScrap/KatzenAMRImpactExplosion.mp3");
            AudioClip launchSoundSpear = bundle.LoadAsset<AudioClip>("Assets/KatzenSpearScrap/KatzenSpearMissileLaunchSound.mp3");
            GameObject impactParticleSpear = bundle.LoadAsset<GameObject>("Assets/KatzenAMRScrap/KatzenAMRImpactParticle.prefab");
            GameObject projectileModelSpear = bundle.LoadAsset<GameObject>("Assets/KatzenSpearScrap/KatzenSpearMissile_Model.prefab");

            weapon9.ammo = 2;
            weapon9.fireCooldown = 1.5f;
            weapon9.projectileSpeed = 100f;
            weapon9.projectileGravity = 0f;
            weapon9.shootSound = launchSoundSpear;
            weapon9.shootParticlePrefab = weapon3.shootParticlePrefab;
            weapon9.projectileModelPrefab = projectileModelSpear;
            weapon9.projectileParticlePrefab = particleEffect;
            weapon9.projectileLoopSound = null;
            weapon9.impactParticlePrefab = impactParticleSpear;
            weapon9.impactSound = impactSoundSpear;
            weapon9.impactDamagePlayer = 500;
            weapon9.impactDamageEntity = 50;
            weapon9.explosionRadius = 5f;
            weapon9.explosionDamagePlayer = 90;
            weapon9.explosionDamageEntity = 20;
            weapon9.trackingRange = 20f;
            weapon9.trackingStrength = 20f;

            var spearTip = katzenSpearScrapItem.spawnPrefab.transform.Find("BarrelTip");
            weapon9.barrelLocation = spearTip != null ? spearTip : katzenSpearScrapItem.spawnPrefab.transform;

            // Register network prefabs
            NetworkPrefabs.RegisterNetworkPrefab(laurentScrapItem.spawnPrefab);
            // All 24 spawn prefabs, weapons included, are registered through LethalLib's network
            // prefab registration. This comes after every AddComponent call above, so each
            // registered prefab already carries its weapon or damage component.
            NetworkPrefabs.RegisterNetworkPrefab(goldMacronScrapItem.spawnPrefab);
            NetworkPrefabs.RegisterNetworkPrefab(lorisFigurineScrapItem.spawnPrefab);
            NetworkPrefabs.RegisterNetworkPrefab(meopaSkullScrapItem.spawnPrefab);
            NetworkPrefabs.RegisterNetworkPrefab(katzenHelmetScrapItem.spawnPrefab);
            NetworkPrefabs.RegisterNetworkPrefab(medievalShieldScrapItem.spawnPrefab);
            NetworkPrefabs.RegisterNetworkPrefab(lorisKatanaScrapItem.spawnPrefab);
            NetworkPrefabs.RegisterNetworkPrefab(goldenLugerScrapItem.spawnPrefab);
            NetworkPrefabs.RegisterNetworkPrefab(cromwellHeadScrapItem.spawnPrefab);
            NetworkPrefabs.RegisterNetworkPrefab(katzenRailgunScrapItem.spawnPrefab);
            NetworkPrefabs.RegisterNetworkPrefab(katzenFlamethrowerScrapItem.spawnPrefab);
            NetworkPrefabs.RegisterNetworkPrefab(katzenLaserScrapItem.spawnPrefab);
            NetworkPrefabs.RegisterNetworkPrefab(katzenBolterScrapItem.spawnPrefab);
            NetworkPrefabs.RegisterNetworkPrefab(katzenHeavyFlamethrowerScrapItem.spawnPrefab);
            NetworkPrefabs.RegisterNetworkPrefab(pimousseBustScrapItem.spawnPrefab);
            NetworkPrefabs.RegisterNetworkPrefab(blueChickenScrapItem.spawnPrefab);
            NetworkPrefabs.RegisterNetworkPrefab(lostGourdScrapItem.spawnPrefab);
            NetworkPrefabs.RegisterNetworkPrefab(forestPlushieScrapItem.spawnPrefab);
            NetworkPrefabs.RegisterNetworkPrefab(sonicPlushieScrapItem.spawnPrefab);
            NetworkPrefabs.RegisterNetworkPrefab(petainPlateScrapItem.spawnPrefab);
            NetworkPrefabs.RegisterNetworkPrefab(blahajPlushieScrapItem.spawnPrefab);
            NetworkPrefabs.RegisterNetworkPrefab(katzenRecoillessScrapItem.spawnPrefab);
            NetworkPrefabs.RegisterNetworkPrefab(katzenAMRScrapItem.spawnPrefab);
            NetworkPrefabs.RegisterNetworkPrefab(katzenSpearScrapItem.spawnPrefab);

            // Use DawnLib to register the items:
            // Laurent Scrap
            DawnLib.DefineItem(
                NamespacedKey<DawnItemInfo>.From("melmetec", "laurentscrap"),
                laurentScrapItem,
                builder =>
                {
                    // Non-weapon items use a fixed weight of 100 that is not read from config. At
                    // the default multiplier that is twice each weapon's 50, and a multiplier of 2
                    // makes the two equal.
                    builder.DefineScrap(scrapBuilder =>
                    {
                        scrapBuilder.SetWeights(weightBuilder =>
                            weightBuilder.SetGlobalWeight(100)  // Set the weight
                        );
                    });
                }
            );

            // Gold Macron Scrap
            DawnLib.DefineItem(
                NamespacedKey<DawnItemInfo>.From("melmetec", "goldmacronscrap"),
                goldMacronScrapItem,
                builder =>
                {
                    // Same fixed-weight definition under its own key. Each call pairs one key with
                    // one loaded Item, so a key reused for a second item would break the
                    // uniqueness the key field's doc asks for.
                    builder.DefineScrap(scrapBuilder =>
                    {
                        scrapBuilder.SetWeights(weightBuilder =>
                            weightBuilder.SetGlobalWeight(100)  // Set the weight
                        );
                    });
                }
            );

            // Loris Figurine Scrap
            DawnLib.DefineItem(
                NamespacedKey<DawnItemInfo>.From("melmetec", "lorisfigurinescrap"),
                lorisFigurineScrapItem,
                builder =>
                {
                    builder.DefineScrap(scrapBuilder =>
                    {
                        scrapBuilder.SetWeights(weightBuilder =>
                            weightBuilder.SetGlobalWeight(100)  // Set the weight
                        );
                    });
                }
            );

            // Meopa Skull Scrap
            DawnLib.DefineItem(
                NamespacedKey<DawnItemInfo>.From("melmetec", "meopaskullscrap"),
                meopaSkullScrapItem,
                builder =>
                {
                    builder.DefineScrap(scrapBuilder =>
                    {
                        scrapBuilder.SetWeights(weightBuilder =>
                            weightBuilder.SetGlobalWeight(100)  // Set the weight
                        );
                    });
                }
            );

            // Katzen Helmet Scrap
            DawnLib.DefineItem(
            NamespacedKey<DawnItemInfo>.From("melmetec", "katzenhelmetscrap"),
            katzenHelmetScrapItem,
            builder =>
                {
                    // The helmet, and the shield below, carry damage components but are defined as
                    // ordinary scrap with weight 100 rather than through RegisterWeapon, so the
                    // weapon multiplier does not affect them.
                    builder.DefineScrap(scrapBuilder =>
                    {
                        scrapBuilder.SetWeights(weightBuilder =>
                            weightBuilder.SetGlobalWeight(100)  // Set the weight
                        );
                    });
                }
            );

            // Medieval Shield Scrap
            DawnLib.DefineItem(
            NamespacedKey<DawnItemInfo>.From("melmetec", "medievalshieldscrap"),
            medievalShieldScrapItem,
            builder =>
                {
                    builder.DefineScrap(scrapBuilder =>
                    {
                        scrapBuilder.SetWeights(weightBuilder =>
                            weightBuilder.SetGlobalWeight(100)  // Set the weight
                        );
                    });
                }
            );

            // Loris Katana Scrap
            DawnLib.DefineItem(
            NamespacedKey<DawnItemInfo>.From("melmetec", "loriskatanascrap"),
            lorisKatanaScrapItem,
            builder =>
                {
                    builder.DefineScrap(scrapBuilder =>
                    {
                        scrapBuilder.SetWeights(weightBuilder =>
                            weightBuilder.SetGlobalWeight(100)  // Set the weight
                        );
                    });
                }
            );

            // Golden Luger Scrap
            RegisterWeapon("goldenlugerscrap", goldenLugerScrapItem, weaponSpawnWeight);

            // Cromwell Head Scrap
            DawnLib.DefineItem(
            NamespacedKey<DawnItemInfo>.From("melmetec", "cromwellheadscrap"),
            cromwellHeadScrapItem,
            builder =>
                {
                    // Defined between weapon registrations. Each definition sets its own weight,
                    // so this item keeps 100 regardless of the weapon weight.
                    builder.DefineScrap(scrapBuilder =>
                    {
                        scrapBuilder.SetWeights(weightBuilder =>
                            weightBuilder.SetGlobalWeight(100)  // Set the weight
                        );
                    });
                }
            );

            // Katzen Railgun Scrap
            RegisterWeapon("katzenrailgunscrap", katzenRailgunScrapItem, weaponSpawnWeight);

            // Katzen Flamethrower Scrap
            RegisterWeapon("katzenflamethrowerscrap", katzenFlamethrowerScrapItem, weaponSpawnWeight);

            // Katzen Laser Scrap
            RegisterWeapon("katzenlaserscrap", katzenLaserScrapItem, weaponSpawnWeight);

            // Katzen Bolter Scrap
            RegisterWeapon("katzenbolterscrap", katzenBolterScrapItem, weaponSpawnWeight);

            // Katzen Heavy Flamethrower Scrap
            RegisterWeapon("katzenheavyflamethrower", katzenHeavyFlamethrowerScrapItem, weaponSpawnWeight);

            // Pimousse's Bust Scrap
            DawnLib.DefineItem(
            NamespacedKey<DawnItemInfo>.From("melmetec", "pimoussebustscrap"),
            pimousseBustScrapItem,
            builder =>
                {
                    // Six more fixed-weight items follow before the last three weapons. All
                    // fifteen non-weapon items repeat the literal 100, so changing that weight
                    // means editing each definition.
                    builder.DefineScrap(scrapBuilder =>
                    {
                        scrapBuilder.SetWeights(weightBuilder =>
                            weightBuilder.SetGlobalWeight(100)  // Set the weight
                        );
                    });
                }
            );

            // Blue Chicken Scrap
            DawnLib.DefineItem(
            NamespacedKey<DawnItemInfo>.From("melmetec", "bluechickenscrap"),
            blueChickenScrapItem,
            builder =>
                {
                    builder.DefineScrap(scrapBuilder =>
                    {
                        scrapBuilder.SetWeights(weightBuilder =>
                            weightBuilder.SetGlobalWeight(100)  // Set the weight
                        );
                    });
                }
            );

            // Lost Gourd Scrap
            DawnLib.DefineItem(
            NamespacedKey<DawnItemInfo>.From("melmetec", "lostgourdscrap"),
            lostGourdScrapItem,
            builder =>
                {
                    builder.DefineScrap(scrapBuilder =>
                    {
                        scrapBuilder.SetWeights(weightBuilder =>
                            weightBuilder.SetGlobalWeight(100)  // Set the weight
                        );
                    });
                }
            );

            // Forest Plushie Scrap
            DawnLib.DefineItem(
            NamespacedKey<DawnItemInfo>.From("melmetec", "forestplushiescrap"),
            forestPlushieScrapItem,
            builder =>
                {
                    builder.DefineScrap(scrapBuilder =>
                    {
                        scrapBuilder.SetWeights(weightBuilder =>
                            weightBuilder.SetGlobalWeight(100)  // Set the weight
                        );
                    });
                }
            );

            // Sonic Plushie Scrap
            DawnLib.DefineItem(
            NamespacedKey<DawnItemInfo>.From("melmetec", "sonicplushiescrap"),
            sonicPlushieScrapItem,
            builder =>
                {
                    builder.DefineScrap(scrapBuilder =>
                    {
                        scrapBuilder.SetWeights(weightBuilder =>
                            weightBuilder.SetGlobalWeight(100)  // Set the weight
                        );
                    });
                }
            );

            // Petain Plate Scrap
            DawnLib.DefineItem(
            NamespacedKey<DawnItemInfo>.From("melmetec", "petainplatescrap"),
            petainPlateScrapItem,
            builder =>
                {
                    builder.DefineScrap(scrapBuilder =>
                    {
                        scrapBuilder.SetWeights(weightBuilder =>
                            weightBuilder.SetGlobalWeight(100)  // Set the weight
                        );
                    });
                }
            );

            // Blahaj Plushie Scrap
            DawnLib.DefineItem(
            NamespacedKey<DawnItemInfo>.From("melmetec", "blahajplushiescrap"),
            blahajPlushieScrapItem,
            builder =>
                {
                    // Last of the fifteen fixed-weight items. The three weapons after it close the
                    // list through RegisterWeapon.
                    builder.DefineScrap(scrapBuilder =>
                    {
                        scrapBuilder.SetWeights(weightBuilder =>
                            weightBuilder.SetGlobalWeight(100)  // Set the weight
                        );
                    });
                }
            );

            // Katzen AMR Scrap
            RegisterWeapon("katzenamrscrap", katzenAMRScrapItem, weaponSpawnWeight);

            // Katzen Recoilless Scrap
            RegisterWeapon("katzenrecoillessscrap", katzenRecoillessScrapItem, weaponSpawnWeight);

            // Katzen Spear Scrap
            RegisterWeapon("katzenspearscrap", katzenSpearScrapItem, weaponSpawnWeight);


            // Logged only when every load, component setup and registration above completed
            // without an exception.
            Logger.LogInfo("TelviTor finished loading!");
        }
    }
}
