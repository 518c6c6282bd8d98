using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

namespace GameData
{
    /// <summary>
    /// Weapon Pattern template used to define new patterns.
    /// </summary>
    public struct Pattern
    {
        public string Name;
        public float BulletSpeed;
        public int BulletPerWave;
        public float WaveApertureAngle;
        public int WaveCount;
        public float SecondBetweenWave;
        public float RotationBetweenWave;

        /// <summary>
        /// Bank lookups use this name, so it must be unique across all patterns.
        /// </summary>
        public String Key { get { return Name; } }

        public Pattern(string Name, float BulletSpeed, int BulletPerWave, float WaveApertureAngle, int WaveCount
            , float SecondBetweenWave, float RotationBetweenWave)
        {
            this.Name = Name;
            this.BulletSpeed = BulletSpeed;
            this.BulletPerWave = BulletPerWave;
            this.WaveApertureAngle = WaveApertureAngle;
            this.WaveCount = WaveCount;
            this.SecondBetweenWave = SecondBetweenWave;
            this.RotationBetweenWave = RotationBetweenWave;

        }
    }

    /// <summary>
    /// Pattern Bank description structure. Contains the array of Patterns.
    /// </summary>
    /// <remarks>but is dictionary is used in-code. 
    /// This is a necessary bit to use the TypeReader.
    /// 
    /// Following XNA naming convention.
    /// if you don't like field with a capital letter, you can use a property instead.
    /// but here we need a public field for the protected member of the reader calsses to access it.
    /// and making field public makes it accessible in all classes.
    /// while properties are accessible in all classes only when they are set as "public".
    /// 
    /// Another note, those are references fields, passing them around is only about a 64 bits pointer passing. 
    /// Structure is way bigger than 64 bits.</remarks>
    public class PatternBankDescription
    {
        public Pattern[] Patterns;
    }

    /// <summary>
    /// Actual, in-code, content structure. This is what you actually load in the content manager.
    /// </summary>
    public class PatternBankContent
    {
        public Dictionary<string, Pattern> Patterns;

        /// <summary>
        /// Each pattern's Name becomes its key; duplicates or null names throw before Patterns is
        /// set.
        /// </summary>
        private void Set(Pattern[] array)
        {
            Dictionary<string, Pattern> temp = new Dictionary<string, Pattern>();
            foreach (Pattern t in array)
            {
                temp.Add(t.Key, t);
            }

            Patterns = temp;
        }
        public PatternBankContent(PatternBankDescription desc)
        {
            Set(desc.Patterns);
        }
        public PatternBankContent(Pattern[] Patterns)
        {
            Set(Patterns);
        }
        /// <summary>
        /// The dictionary is stored by reference without checking that each key matches the
        /// pattern's Name.
        /// </summary>
        public PatternBankContent(Dictionary<string, Pattern> template)
        {
            this.Patterns = template;
        }
    }

}
