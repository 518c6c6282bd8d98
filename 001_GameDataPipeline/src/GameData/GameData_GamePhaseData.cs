using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;


namespace GameData
{
    /// <summary>
    /// Placement of a single enemy within a game phase.
    /// </summary>
    public struct EnemyInstance
    {
        public Vector2 Location;
        public string EnemyModel;
        /// <summary>
        /// The content reader always supplies false here.
        /// </summary>
        public bool Mobile;
        /// <summary>
        /// These are weapon template names, one per mounted weapon; an empty array means an unarmed
        /// enemy.
        /// </summary>
        public string[] Weaponry;
        public float RespawnDelay;

        public EnemyInstance(Vector2 Location, 
                                string EnemyModel, 
                                bool Mobile, 
                                string[] Weaponry, 
                                float RespawnDelay)
        {
            this.Location = Location;
            this.EnemyModel = EnemyModel;
            this.Mobile = Mobile;
            this.Weaponry = Weaponry;
            this.RespawnDelay = RespawnDelay;
        }
    }

    /// <summary>
    /// Game phase made of a set of enemy placements.
    /// </summary>
    public struct GamePhase
    {
        public string Name;
        public EnemyInstance[] Enemies;

        /// <summary>
        /// Phase names must be unique, because level definitions refer to phases by this key.
        /// </summary>
        public String Key { get { return Name; } }

		public GamePhase(string Name
                       , EnemyInstance[] Enemies
            )
        {
            this.Name = Name;
            this.Enemies = Enemies;
        }
    }


    /// <summary>
    ///  Bank description structure. Contains the array of GamePhases.
    /// </summary>
    public class GamePhaseDescription
    {
        public GamePhase[] GamePhases;
    }


    /// <summary>
    /// Actual, in-code, content structure. This is what you actually load in the content manager.
    /// </summary>
    public class GamePhaseContent
    {
        public Dictionary<string, GamePhase> GamePhases;

        /// <summary>
        /// Building the dictionary throws on a duplicate or null phase name, and GamePhases is left
        /// unset.
        /// </summary>
        private void Set(GamePhase[] array)
        {
            Dictionary<string, GamePhase> temp = new Dictionary<string, GamePhase>();
            foreach (GamePhase t in array)
            {
                temp.Add(t.Key, t);
            }

            GamePhases = temp;
        }
        public GamePhaseContent(GamePhaseDescription desc)
        {
            Set(desc.GamePhases);
        }
        public GamePhaseContent(GamePhase[] GamePhases)
        {
            Set(GamePhases);
        }
        /// <summary>
        /// Kept by reference; keys are trusted to match each phase's Name.
        /// </summary>
        public GamePhaseContent(Dictionary<string, GamePhase> template)
        {
            this.GamePhases = template;
        }
    }

}
