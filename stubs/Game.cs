// Stand-in for the game's own classes that TelviTor and its host call: items, their
// grabbable-item script, players, enemies and the round that lists them. Damage and hits take
// health down and kill at 0; nothing else of the game is here.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GameNetcodeStuff;
using UnityEngine;

/// <summary>
/// An item's asset: its spawn prefab, and whether the ship's save keeps a number for it.
/// </summary>
public class Item : ScriptableObject
{
    public GameObject spawnPrefab;
    public bool saveItemVariable;
}

/// <summary>
/// The script of every item that a player can pick up.
/// </summary>
public class GrabbableObject : MonoBehaviour
{
    public PlayerControllerB playerHeldBy;
    private int savedData;

    // The game calls this when the holder uses the item: with the button down, and with it up.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void ItemActivate(bool used, bool buttonDown = true)
    {
    }

    // The ship's save asks this for the item's number, and gives it back through LoadItemSaveData.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual int GetItemDataToSave()
    {
        return savedData;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void LoadItemSaveData(int saveData)
    {
        savedData = saveData;
    }
}

/// <summary>
/// An enemy: its HP, and the hit that takes them down.
/// </summary>
public class EnemyAI : MonoBehaviour
{
    public int enemyHP = 3;
    public bool isEnemyDead;

    public virtual void HitEnemy(int force = 1, PlayerControllerB playerWhoHit = null)
    {
        enemyHP -= force;
        isEnemyDead = enemyHP <= 0;
    }
}

/// <summary>
/// The round's players.
/// </summary>
public class StartOfRound : MonoBehaviour
{
    public static StartOfRound Instance;
    public PlayerControllerB[] allPlayerScripts = new PlayerControllerB[0];

    private void Awake()
    {
        Instance = this;
    }
}

/// <summary>
/// The round's spawned enemies.
/// </summary>
public class RoundManager : MonoBehaviour
{
    public static RoundManager Instance;
    public List<EnemyAI> SpawnedEnemies = new List<EnemyAI>();

    private void Awake()
    {
        Instance = this;
    }
}

namespace GameNetcodeStuff
{
    /// <summary>
    /// A player: health, item slots, and the damage call that every source of harm goes through.
    /// </summary>
    public class PlayerControllerB : MonoBehaviour
    {
        public int health = 100;
        public bool isPlayerDead;
        public GrabbableObject[] ItemSlots = new GrabbableObject[4];

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DamagePlayer(int damageNumber)
        {
            health -= damageNumber;
            isPlayerDead = health <= 0;
        }
    }
}
