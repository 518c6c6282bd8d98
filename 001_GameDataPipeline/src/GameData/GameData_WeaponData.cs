using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

namespace GameData
{
    /// <summary>
    /// Values are serialized as integers, so append new members and never reorder them.
    /// </summary>
    public enum WeaponVisual
    {
        LaserGun,
        RocketLauncher
    }

    /// <summary>
    /// Stored as an integer in content, so member order is part of the file format.
    /// </summary>
    public enum ProjectileType
    {
        Bullet,
        Rocket,
        Fragment,
        Compression,
        Slash,
        Kick,
        Ball,
        Mega,
        Melee,
        Laser,
        FriendlyBullet
    }

    public enum WeaponType
    {
        Bullet,
        Rocket
    }

    /// <summary>
    /// Weapon template used to define new weapons.
    /// </summary>
    public struct WeaponTemplate
    {
        public string Name;
        public WeaponVisual Visual;
        public ProjectileType Projectile;
        public string Pattern;
        public float Hitpoints;
        public float DeflectionSpeedFactor;
        public float ReloadTime;

        /// <summary>
        /// The dictionary key is the name, so two templates with the same name cannot both be held
        /// in one bank.
        /// </summary>
        public String Key { get { return Name; } }

        /// <summary>
        /// Creates a new template data structure for weapons.
        /// </summary>
        /// <param name="Name">Name of this weapon template.</param>
        /// <param name="Visual">Visual representation of the weapon's appearance on screen.</param>
        /// <param name="Projectile">Type of projectiles the weapon fires.</param>
        /// <param name="Pattern">Name of the pattern fired by the weapon.</param>
        /// <param name="Hitpoints">Number of hitpoints this weapon has before destruction.</param>
        /// <param name="DeflectionSpeedFactor">Speed deflection ratio of weapons. Energy weapons have 0, kinetic weapons have 1. Anything in between is a mix of both.</param>
        /// <param name="ReloadTime">Time between two weapon ticks, in seconds.</param>
        public WeaponTemplate(string Name, WeaponVisual Visual, ProjectileType Projectile, string Pattern
            , float Hitpoints, float DeflectionSpeedFactor, float ReloadTime)
        {
            this.Name = Name;
            this.Visual = Visual;
            this.Projectile = Projectile;
            this.Pattern = Pattern;
            this.Hitpoints = Hitpoints;
            this.DeflectionSpeedFactor = DeflectionSpeedFactor;
            this.ReloadTime = ReloadTime;
        }
    }

    /// <summary>
    /// Weapon Bank description structure. Contains the array of weapons.
    /// but is dictionary is used in-code. This is a necessary bit to use the TypeReader.
    /// </summary>
    public class WeaponBankDescription
    {
        //following XNA naming convention.
        //if you don't like field with a capital letter, you can use a property instead.
        //but here we need a public field for the protected member of the reader calsses to access it.
        //and making field public makes it accessible in all classes.
        //while properties are accessible in all classes only when they are set as "public".
        public WeaponTemplate[] Weapons;
        //another note, those are references fields, passing them around is only about a 64 bits pointer passing. Structure is way bigger than 64 bits.
    }

    /// <summary>
    /// Actual, in-code, content structure. This is what you actually load in the content manager.
    /// </summary>
    public class WeaponBankContent
    {
        public Dictionary<string, WeaponTemplate> Weapons;

        /// <summary>
        /// Add throws on a duplicate name or a null name, so one bad entry fails the whole bank; a
        /// null array throws too.
        /// </summary>
        private void Set(WeaponTemplate[] array)
        {
            Dictionary<string, WeaponTemplate> temp = new Dictionary<string, WeaponTemplate>();
            foreach (WeaponTemplate t in array)
            {
                temp.Add(t.Key, t);
            }

            // The field is assigned only after every entry has been added, so a failed build
            // leaves it unset.
            Weapons = temp;
        }
        public WeaponBankContent(WeaponBankDescription desc)
        {
            Set(desc.Weapons);
        }
        public WeaponBankContent(WeaponTemplate[] Weapons)
        {
            Set(Weapons);
        }
        /// <summary>
        /// The caller's dictionary is kept as is, so later changes to it show up here, and its keys
        /// need not equal each template's Name.
        /// </summary>
        public WeaponBankContent(Dictionary<string, WeaponTemplate> template)
        {
            this.Weapons = template;
        }
    }
}
