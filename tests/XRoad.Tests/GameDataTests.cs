/*
 * Loads each shipped XML bank through a ContentManager with an empty service container and the
 * project's readers, and spot-checks values of enemies, weapons, patterns, phases and levels. It
 * also reads one hand-written enemy instance, then checks that every name used by the level's
 * phases resolves in the enemy, weapon and pattern banks.
 */
using System;
using System.IO;
using GameData;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Xunit;

namespace XRoad.Tests
{
    public class GameDataTests
    {
        // A data-only content manager: no graphics service.
        static ContentManager NewContent()
        {
            return new ContentManager(new GameServiceContainer());
        }

        [Fact]
        public void ShippedBanksLoadThroughTheProjectReaders()
        {
            ContentManager content = NewContent();

            var enemies = content.Load<EnemyBankContent>("Content/XML/enemybank").EnemyTemplates;
            Assert.Equal(EnemyAI.Lieutenant, enemies["Lieutenant"].AI);
            Assert.Equal(150f, enemies["Lieutenant"].Hitpoints);
            Assert.Equal(10f, enemies["ShieldGrunt"].ShieldReactivationTime);
            Assert.Equal(5f, enemies["RespawnGrunt"].RespawnDelay);

            var weapons = content.Load<WeaponBankContent>("Content/XML/weaponbank").Weapons;
            WeaponTemplate rocket = weapons["RocketLauncher"];
            Assert.Equal(WeaponVisual.RocketLauncher, rocket.Visual);
            Assert.Equal(ProjectileType.Rocket, rocket.Projectile);
            Assert.Equal("RocketPair", rocket.Pattern);
            Assert.Equal(5f, rocket.ReloadTime);

            var patterns = content.Load<PatternBankContent>("Content/XML/patternbank").Patterns;
            Pattern sweep = patterns["Sweep5"];
            Assert.Equal(5, sweep.BulletPerWave);
            Assert.Equal(60f, sweep.WaveApertureAngle);
            Assert.Equal(4, sweep.WaveCount);
            Assert.Equal(0.35f, sweep.SecondBetweenWave);
            Assert.Equal(15f, sweep.RotationBetweenWave);

            var phases = content.Load<GamePhaseContent>("Content/XML/gamephasebank").GamePhases;
            EnemyInstance lieutenant = phases["Phase 4 - Lieutenant"].Enemies[0];
            Assert.Equal(new Vector2(0, 6), lieutenant.Location);
            // Weaponry keeps order and duplicates, and each of the four entries names a weapon.
            Assert.Equal(new[] { "SweepLaser", "SweepLaser", "RocketLauncher", "RocketLauncher" }, lieutenant.Weaponry);
            Assert.Equal(6f, phases["Phase 3 - Shield"].Enemies[2].RespawnDelay);

            // A mobile instance loads mobile, and what follows its flag still reads in place.
            string file = Path.Combine(Path.GetTempPath(), "mobile-instance-" + Guid.NewGuid());
            // The asset is written with a .xml extension but loaded by the bare path, the same way
            // the banks are named; the Guid suffix keeps two runs from sharing a file.
            File.WriteAllText(file + ".xml", "<XnaContent><Asset Type=\"GameData.EnemyInstance\"><Location>1 2</Location>"
                + "<EnemyModel>Grunt</EnemyModel><Mobile>true</Mobile><Weaponry><Item>Laser</Item></Weaponry>"
                + "<RespawnDelay>3</RespawnDelay></Asset></XnaContent>");
            EnemyInstance mobile = content.Load<EnemyInstance>(file);
            // The file is removed as soon as it is read, before any assert can throw.
            File.Delete(file + ".xml");
            Assert.True(mobile.Mobile);
            Assert.Equal(new[] { "Laser" }, mobile.Weaponry);
            Assert.Equal(3f, mobile.RespawnDelay);

            string[] order = content.Load<LevelBankContent>("Content/XML/levelbank").Levels["Level 1"].Phases;
            Assert.Equal(new[] { "Phase 1 - Grunts", "Phase 2 - Rockets", "Phase 3 - Shield", "Phase 4 - Lieutenant" }, order);

            // Every name the data refers to exists: otherwise a hostile or weapon would not spawn.
            foreach (string name in order)
            {
                // Phases are taken in the level's order; phases[name] throws for a phase name
                // missing from the bank, which fails the test there.
                foreach (EnemyInstance instance in phases[name].Enemies)
                {
                    Assert.True(enemies.ContainsKey(instance.EnemyModel), instance.EnemyModel);
                    foreach (string weapon in instance.Weaponry)
                    {
                        // weapons[weapon] throws KeyNotFoundException for an unknown weapon, so a
                        // bad weapon name fails by exception before this assert; the assert itself
                        // covers the pattern that the weapon names.
                        Assert.True(patterns.ContainsKey(weapons[weapon].Pattern), weapon);
                    }
                }
            }
        }
    }
}
