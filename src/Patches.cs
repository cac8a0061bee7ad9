using System;
using GameNetcodeStuff;
using HarmonyLib;

namespace TelviTor
{
    /// <summary>
    /// The Harmony patches on the game's own calls that make the components act. Plugin.Awake
    /// applies them with harmony.PatchAll().
    /// </summary>
    [HarmonyPatch]
    internal static class Patches
    {
        // Every source of damage to a player goes through DamagePlayer, so the helmets and shields
        // in the player's slots soften the hit here, before the game takes it off the health.
        [HarmonyPatch(typeof(PlayerControllerB), nameof(PlayerControllerB.DamagePlayer)), HarmonyPrefix]
        private static void SoftenHit(PlayerControllerB __instance, ref int damageNumber)
        {
            foreach (GrabbableObject item in __instance.ItemSlots)
            {
                if (item == null)
                {
                    continue;
                }
                DamageModifierComponent helmet = item.GetComponent<DamageModifierComponent>();
                if (helmet != null)
                {
                    damageNumber = (int)Math.Round(damageNumber * (1d - helmet.damageReductionMultiplier));
                }
                FlatDamageModifierComponent shield = item.GetComponent<FlatDamageModifierComponent>();
                if (shield != null)
                {
                    damageNumber = Math.Max(0, damageNumber - shield.flatDamageReduction);
                }
            }
        }

        // The item's grabbable script is the asset's own and knows nothing of the weapon, so its
        // use is handed on. Only the continuous weapons act on the button coming up.
        [HarmonyPatch(typeof(GrabbableObject), nameof(GrabbableObject.ItemActivate)), HarmonyPostfix]
        private static void UseWeapon(GrabbableObject __instance, bool buttonDown)
        {
            SimpleWeaponComponent shot = __instance.GetComponent<SimpleWeaponComponent>();
            ContinuousWeaponComponent continuous = __instance.GetComponent<ContinuousWeaponComponent>();
            ProjectileWeaponComponent projectile = __instance.GetComponent<ProjectileWeaponComponent>();
            if (shot != null && buttonDown)
            {
                shot.Fire(__instance.playerHeldBy);
            }
            if (continuous != null)
            {
                continuous.SetFiring(buttonDown, __instance.playerHeldBy);
            }
            if (projectile != null && buttonDown)
            {
                projectile.Launch(__instance.playerHeldBy);
            }
        }

        // A weapon's saved number is its remaining ammo: shots, or hundredths of a second for the
        // continuous weapons. Other items keep what their own script gives.
        [HarmonyPatch(typeof(GrabbableObject), nameof(GrabbableObject.GetItemDataToSave)), HarmonyPostfix]
        private static void SaveAmmo(GrabbableObject __instance, ref int __result)
        {
            SimpleWeaponComponent shot = __instance.GetComponent<SimpleWeaponComponent>();
            ContinuousWeaponComponent continuous = __instance.GetComponent<ContinuousWeaponComponent>();
            ProjectileWeaponComponent projectile = __instance.GetComponent<ProjectileWeaponComponent>();
            if (shot != null)
            {
                __result = shot.ammo;
            }
            if (continuous != null)
            {
                __result = (int)Math.Round(continuous.currentAmmo * 100d);
            }
            if (projectile != null)
            {
                __result = projectile.ammo;
            }
        }

        [HarmonyPatch(typeof(GrabbableObject), nameof(GrabbableObject.LoadItemSaveData)), HarmonyPostfix]
        private static void LoadAmmo(GrabbableObject __instance, int saveData)
        {
            SimpleWeaponComponent shot = __instance.GetComponent<SimpleWeaponComponent>();
            ContinuousWeaponComponent continuous = __instance.GetComponent<ContinuousWeaponComponent>();
            ProjectileWeaponComponent projectile = __instance.GetComponent<ProjectileWeaponComponent>();
            if (shot != null)
            {
                shot.ammo = saveData;
            }
            if (continuous != null)
            {
                continuous.currentAmmo = saveData / 100f;
            }
            if (projectile != null)
            {
                projectile.ammo = saveData;
            }
        }
    }
}
