using System;
using System.Collections.Generic;


namespace GameData
{
    /// <summary>
    /// Level template used to define new levels as a sequence of game phases.
    /// </summary>
    public struct LevelStruct
    {
        public string Name;
        public string[] Phases;

        /// <summary>
        /// Levels are keyed by Name, so level names must be unique within a bank.
        /// </summary>
        public String Key { get { return Name; } }

        public LevelStruct(string Name, string[] Phases)
        {
            this.Name = Name;
            this.Phases = Phases;

        }
    }

    /// <summary>
    /// Level Bank description structure. Contains the array of Levels.
    /// </summary>
    public class LevelBankDescription
    {
        public LevelStruct[] Levels;
    }

    /// <summary>
    /// Actual, in-code, content structure. This is what you actually load in the content manager.
    /// </summary>
    public class LevelBankContent
    {
        public Dictionary<string, LevelStruct> Levels;

        /// <summary>
        /// A duplicate or null name throws, and Levels stays unset when that happens.
        /// </summary>
        private void Set(LevelStruct[] array)
        {
            Dictionary<string, LevelStruct> temp = new Dictionary<string, LevelStruct>();
            foreach (LevelStruct t in array)
            {
                temp.Add(t.Key, t);
            }

            Levels = temp;
        }
        public LevelBankContent(LevelBankDescription desc)
        {
            Set(desc.Levels);
        }
        public LevelBankContent(LevelStruct[] Levels)
        {
            Set(Levels);
        }
        /// <summary>
        /// The passed dictionary is shared, not copied.
        /// </summary>
        public LevelBankContent(Dictionary<string, LevelStruct> template)
        {
            this.Levels = template;
        }
    }
}
