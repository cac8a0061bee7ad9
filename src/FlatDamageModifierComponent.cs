using UnityEngine;

namespace TelviTor
{
    /// <summary>
    /// Carried in any item slot, it takes a fixed amount off each hit that its carrier takes
    /// (Patches.SoftenHit). A hit never drops below 0, so it never heals.
    /// </summary>
    public class FlatDamageModifierComponent : MonoBehaviour
    {
        public int flatDamageReduction;
    }
}
