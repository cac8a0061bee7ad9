/*
 * Drives the loaded plug-in through the Game helpers in the same way for each test. A test starts
 * a new round, which clears the players and enemies, places players and enemies, spawns items from
 * the registered prefabs into slots, and then fires, damages or saves them before asserting
 * health, enemy HP or ammo. The item registry, network prefabs and round singletons are
 * process-wide and outlive each test. Game.Frames advances time in steps of 0.0625 s, so every
 * duration below is a whole number of those frames.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Dawn;
using GameNetcodeStuff;
using LethalLib.Modules;
using Xunit;

namespace TelviTor.Tests
{
    /// <summary>
    /// Each job through the loaded plug-in, then the rules that the jobs rest on.
    /// </summary>
    public class PluginTests
    {
        /// <summary>
        /// The assertions compare these keys as ordered sequences, so this list must match the
        /// order in which the plug-in defines the weapons.
        /// </summary>
        private static readonly string[] Weapons =
        {
            "goldenlugerscrap", "katzenrailgunscrap", "katzenflamethrowerscrap", "katzenlaserscrap", "katzenbolterscrap",
            "katzenheavyflamethrower", "katzenamrscrap", "katzenrecoillessscrap", "katzenspearscrap",
        };

        [Fact]
        public void LoadDefinesItemsRegistersPrefabsAndSetsComponents()
        {
            Game.NewRound();
            // The config test defines items of its own, with no prefab.
            var defined = DawnLib.Items.Where(item => item.Item.spawnPrefab != null).ToList();
            // The 15 items at weight 100 and the nine weapons at weight 50 make up all 24 items
            // that have a prefab.
            Assert.Equal(24, defined.Count);
            Assert.Equal(15, defined.Count(item => item.GlobalWeight == 100));
            Assert.Equal(Weapons.Select(key => "melmetec:" + key), defined.Where(item => item.GlobalWeight == 50).Select(item => item.Key.ToString()));
            Assert.Equal(Weapons.Select(key => "melmetec:" + key), defined.Where(item => item.Item.saveItemVariable).Select(item => item.Key.ToString()));
            // Distinct counts each registered prefab once, so there must be exactly one network
            // prefab per defined item.
            Assert.Equal(24, NetworkPrefabs.Prefabs.Distinct().Count());

            Assert.Equal(0.3f, Game.Prefab("katzenhelmetscrap").GetComponent<DamageModifierComponent>().damageReductionMultiplier);
            Assert.Equal(15, Game.Prefab("medievalshieldscrap").GetComponent<FlatDamageModifierComponent>().flatDamageReduction);
            // The Where filter drops weapons that lack this component, so the three values follow
            // the order of the keys in Weapons that do have it.
            Assert.Equal(new[] { 6, 2, 8 }, Weapons.Select(Game.Prefab).Select(p => p.GetComponent<SimpleWeaponComponent>()).Where(w => w != null).Select(w => w.ammo));
            Assert.Equal(new[] { 15f, 6f, 12f }, Weapons.Select(Game.Prefab).Select(p => p.GetComponent<ContinuousWeaponComponent>()).Where(w => w != null).Select(w => w.currentAmmo));
            Assert.Equal(new[] { 20f, 200f, 100f }, Weapons.Select(Game.Prefab).Select(p => p.GetComponent<ProjectileWeaponComponent>()).Where(w => w != null).Select(w => w.projectileSpeed));
        }

        // Through Plugin's own reading of its config file and its weapon definition.
        [Theory]
        [InlineData("2", 100)]
        [InlineData("0", 0)]
        [InlineData("NaN", 50)]
        [InlineData("Infinity", 50)]
        [InlineData("0.005", 1)]
        [InlineData("1e30", 134217727)]
        public void ConfigSetsWeaponWeight(string multiplier, int weight)
        {
            // Each case below is 50 times the multiplier. A positive product below 1, such as
            // 0.25, is expected to become 1, and a non-finite value falls back to 50.
            Game.NewRound();
            // A random folder keeps each case's config file apart; Plugin finds BepInEx/config
            // relative to the current directory.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, "BepInEx", "config"));
            File.WriteAllText(Path.Combine(folder, "BepInEx", "config", "com.melmetec.telvitor.cfg"), $"[Spawning]\nWeaponSpawnMultiplier = {multiplier}\n");
            string home = Directory.GetCurrentDirectory();
            TextWriter console = Console.Out;
            var log = new StringWriter();
            try
            {
                Directory.SetCurrentDirectory(folder);
                // The warning is read from the captured console output; the finally block puts the
                // console and the directory back because both are process-wide.
                Console.SetOut(log);
                var plugin = new Plugin();
                // Both methods are non-public, hence reflection; the "config" prefix gives each
                // case its own item key, and an Item with no prefab is why the load test filters
                // on spawnPrefab.
                int read = (int)typeof(Plugin).GetMethod("ReadWeaponSpawnWeight", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);
                typeof(Plugin).GetMethod("RegisterWeapon", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { "config" + multiplier, new Item(), read });

                Assert.Equal(weight, read);
                // The newest item must carry the weight that was read; a weight of 0 is expected
                // to leave GlobalWeight null rather than 0.
                Assert.Equal(weight > 0 ? weight : (int?)null, DawnLib.Items.Last().GlobalWeight);
                Assert.Equal(multiplier == "NaN" || multiplier == "Infinity", log.ToString().Contains("WeaponSpawnMultiplier must be finite"));
            }
            finally
            {
                Console.SetOut(console);
                Directory.SetCurrentDirectory(home);
            }
        }

        [Fact]
        public void HelmetAndShieldSoftenTheCarriersHits()
        {
            PlayerControllerB helmeted = Game.NewRound();
            Game.Hold(helmeted, "katzenhelmetscrap");
            helmeted.DamagePlayer(50);
            PlayerControllerB shielded = Game.Player(1f, 0f);
            Game.Hold(shielded, "medievalshieldscrap");
            shielded.DamagePlayer(50);

            // Helmet: 50 × 0.3 = 15 is taken off, so the hit costs 35. Shield: 15 flat off 50 also
            // costs 35.
            Assert.Equal(65, helmeted.health);
            Assert.Equal(65, shielded.health);
        }

        [Fact]
        public void DamageRulesStackFloorAtZeroAndSpareNoOneElse()
        {
            PlayerControllerB both = Game.NewRound();
            Game.Hold(both, "katzenhelmetscrap", 0);
            Game.Hold(both, "medievalshieldscrap", 1);
            both.DamagePlayer(50);
            PlayerControllerB shielded = Game.Player(1f, 0f);
            Game.Hold(shielded, "medievalshieldscrap", 3);
            shielded.DamagePlayer(10);
            PlayerControllerB bare = Game.Player(2f, 0f);
            bare.DamagePlayer(50);

            // Helmet and shield stack: 50 − 15 − 15 = 20 taken. A shield in slot 3 still counts,
            // and 10 − 15 floors at 0, while the bare player takes the full 50.
            Assert.Equal(80, both.health);
            Assert.Equal(100, shielded.health);
            Assert.Equal(50, bare.health);
        }

        [Fact]
        public void LugerFiresItsShotsAtEnemiesAndPlayers()
        {
            PlayerControllerB holder = Game.NewRound();
            EnemyAI enemy = Game.Enemy(0f, 0f, 10f);
            // Seven uses against six rounds: only six land, at 2 damage each, and the seventh
            // finds the weapon empty.
            Game.Use(Game.Hold(holder, "goldenlugerscrap"), 7);
            Assert.Equal(1000 - 6 * 2, enemy.enemyHP);

            holder = Game.NewRound();
            PlayerControllerB other = Game.Player(0f, 5f);
            Game.Use(Game.Hold(holder, "goldenlugerscrap"), 2);
            // A player on the line takes 30 per shot, so two shots leave 40.
            Assert.Equal(100 - 2 * 30, other.health);
        }

        [Fact]
        public void ShotHitsOnlyTheNearestOnTheLine()
        {
            PlayerControllerB holder = Game.NewRound();
            EnemyAI behind = Game.Enemy(0f, 0f, -3f);
            EnemyAI aside = Game.Enemy(3f, 0f, 5f);
            GrabbableObject luger = Game.Hold(holder, "goldenlugerscrap");
            // The player faces +z, so this shot passes the enemy behind and the one 3 m to the
            // side without hitting either.
            Game.Use(luger);
            EnemyAI near = Game.Enemy(0f, 0f, 5f);
            EnemyAI far = Game.Enemy(0f, 0f, 10f);
            // With two enemies on the line, only the one at 5 m takes the 2 damage; the one at 10
            // m is shielded by it.
            Game.Use(luger);

            Assert.Equal(1000, behind.enemyHP);
            Assert.Equal(1000, aside.enemyHP);
            Assert.Equal(998, near.enemyHP);
            Assert.Equal(1000, far.enemyHP);
        }

        [Fact]
        public void FlamethrowerAndLaserBurnInsideTheirBoxWhileHeld()
        {
            PlayerControllerB holder = Game.NewRound();
            EnemyAI near = Game.Enemy(0f, 0f, 3f);
            EnemyAI beyond = Game.Enemy(0f, 0f, 8f);
            GrabbableObject flamethrower = Game.Hold(holder, "katzenflamethrowerscrap");
            flamethrower.ItemActivate(true, true);
            Game.Frames(2f);
            flamethrower.ItemActivate(true, false);
            // The extra second after release must neither burn nor drain, so the results reflect
            // only the 2 s of firing.
            Game.Frames(1f);

            // Two seconds of firing cost 2 of 15 ammo and deal 4 damage at 3 m; 8 m is outside the
            // flame's box.
            Assert.Equal(1000 - 4, near.enemyHP);
            Assert.Equal(1000, beyond.enemyHP);
            Assert.Equal(13f, flamethrower.GetComponent<ContinuousWeaponComponent>().currentAmmo, 3);

            EnemyAI distant = Game.Enemy(0f, 0f, 40f);
            GrabbableObject laser = Game.Hold(holder, "katzenlaserscrap", 1);
            // Slot 1 leaves the flamethrower in slot 0; an enemy 40 m away is expected to be
            // reached by the laser.
            laser.ItemActivate(true, true);
            Game.Frames(1f);
            laser.ItemActivate(true, false);
            Assert.True(distant.enemyHP < 1000);
        }

        [Fact]
        public void ContinuousFiringStopsWhenEmptyAndCannotStartAtZero()
        {
            PlayerControllerB holder = Game.NewRound();
            EnemyAI enemy = Game.Enemy(0f, 0f, 3f);
            GrabbableObject flamethrower = Game.Hold(holder, "katzenflamethrowerscrap");
            flamethrower.GetComponent<ContinuousWeaponComponent>().currentAmmo = 0.5f;
            // Half a unit of ammo lasts half a second at one unit per second, enough to start the
            // sound and deal 1 damage.
            flamethrower.ItemActivate(true, true);
            Assert.True(flamethrower.GetComponent<UnityEngine.AudioSource>().isPlaying);
            Game.Frames(1f);
            // At zero ammo, firing must not start again, and ammo is expected to stop at exactly
            // 0.
            flamethrower.ItemActivate(true, true);
            Assert.False(flamethrower.GetComponent<UnityEngine.AudioSource>().isPlaying);
            Game.Frames(1f);

            Assert.Equal(1000 - 1, enemy.enemyHP);
            Assert.Equal(0f, flamethrower.GetComponent<ContinuousWeaponComponent>().currentAmmo);
        }

        [Fact]
        public void AmrLaunchesOnCooldownAndExplodes()
        {
            PlayerControllerB holder = Game.NewRound();
            EnemyAI target = Game.Enemy(0f, 0f, 10f);
            EnemyAI nearby = Game.Enemy(0f, 0f, 12f);
            EnemyAI outside = Game.Enemy(0f, 0f, 20f);
            PlayerControllerB bystander = Game.Player(3f, 10.5f);
            GrabbableObject amr = Game.Hold(holder, "katzenamrscrap");
            ProjectileWeaponComponent weapon = amr.GetComponent<ProjectileWeaponComponent>();
            // The second use falls inside the cooldown, so only one of the two rounds is spent.
            Game.Use(amr, 2);
            Assert.Equal(1, weapon.ammo);
            Game.Frames(0.5f);

            // The direct hit deals 50 plus 20 splash. The enemy 2 m from impact takes 20, the one
            // 10 m away nothing, and the bystander about 3 m away loses 90.
            Assert.Equal(1000 - 50 - 20, target.enemyHP);
            Assert.Equal(1000 - 20, nearby.enemyHP);
            Assert.Equal(1000, outside.enemyHP);
            Assert.Equal(100 - 90, bystander.health);

            Game.Frames(1f);
            // After the cooldown, a second shot spends the last round and adds another 70 to the
            // target.
            Game.Use(amr);
            Game.Frames(1f);
            Assert.Equal(0, weapon.ammo);
            Assert.Equal(1000 - 2 * 70, target.enemyHP);
        }

        [Fact]
        public void ProjectileRulesEmptyGravityAndSteering()
        {
            PlayerControllerB holder = Game.NewRound();
            EnemyAI ahead = Game.Enemy(0f, 0f, 5f);
            GrabbableObject empty = Game.Hold(holder, "katzenamrscrap");
            empty.GetComponent<ProjectileWeaponComponent>().ammo = 0;
            // With the ammo set to 0, the use launches nothing, and the enemy 5 m ahead stays
            // untouched.
            Game.Use(empty);
            Game.Frames(1f);
            Assert.Equal(1000, ahead.enemyHP);

            // The shell drops about 2.5 m over 200 m, so only gravity brings it to this enemy.
            holder = Game.NewRound();
            EnemyAI below = Game.Enemy(0f, -2.5f, 200f);
            Game.Use(Game.Hold(holder, "katzenrecoillessscrap"));
            Game.Frames(1.5f);
            Assert.Equal(1000 - 70, below.enemyHP);

            holder = Game.NewRound();
            EnemyAI offLine = Game.Enemy(5f, 0f, 15f);
            // This enemy sits 5 m off the firing line, so only steering brings the projectile onto
            // it.
            Game.Use(Game.Hold(holder, "katzenspearscrap"));
            Game.Frames(1f);
            Assert.Equal(1000 - 70, offLine.enemyHP);
        }

        [Fact]
        public void WeaponAmmoIsKeptThroughSaveAndLoad()
        {
            PlayerControllerB holder = Game.NewRound();
            GrabbableObject fired = Game.Hold(holder, "goldenlugerscrap");
            Game.Use(fired, 2);
            GrabbableObject loaded = Game.Hold(holder, "goldenlugerscrap", 1);
            // The saved value for the fired luger is its 4 remaining rounds. Loading it leaves the
            // copy with 4, so six uses land only four hits.
            loaded.LoadItemSaveData(fired.GetItemDataToSave());
            EnemyAI enemy = Game.Enemy(0f, 0f, 10f);
            Game.Use(loaded, 6);
            Assert.Equal(4, fired.GetItemDataToSave());
            Assert.Equal(1000 - 4 * 2, enemy.enemyHP);

            GrabbableObject burnt = Game.Hold(holder, "katzenflamethrowerscrap", 2);
            burnt.ItemActivate(true, true);
            Game.Frames(2f);
            burnt.ItemActivate(true, false);
            GrabbableObject full = Game.Hold(holder, "katzenflamethrowerscrap", 3);
            full.LoadItemSaveData(burnt.GetItemDataToSave());
            // Continuous ammo is saved as 100 times the remaining amount, so 13 becomes 1300 and
            // loads back as 13.
            Assert.Equal(1300, burnt.GetItemDataToSave());
            Assert.Equal(13f, full.GetComponent<ContinuousWeaponComponent>().currentAmmo);
        }

        [Fact]
        public void ItemWithoutWeaponSavesWhatItsScriptGives()
        {
            GrabbableObject gourd = Game.Hold(Game.NewRound(), "lostgourdscrap");
            // Without a weapon component, the value passes through the item's own script
            // unchanged.
            gourd.LoadItemSaveData(7);
            Assert.Equal(7, gourd.GetItemDataToSave());
        }
    }
}
