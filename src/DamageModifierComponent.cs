using UnityEngine;

namespace TelviTor
{
    /// <summary>
    /// Carried in any item slot, it takes a share off each hit that its carrier takes
    /// (Patches.SoftenHit).
    /// </summary>
    public class DamageModifierComponent : MonoBehaviour
    {
        // The share of each hit that is taken off: 0.3 turns a hit of 50 into 35.
        public float damageReductionMultiplier;
    }
}
