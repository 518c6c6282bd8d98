using System;
using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// Stored as an integer in content, so members must keep their order.
    /// </summary>
    public enum EnemyVisual
	{
		Small,
		Medium,
		Big
	}

    /// <summary>
    /// Serialized as an integer; reordering the members changes the behaviour of existing enemies.
    /// </summary>
    public enum EnemyAI
    {
        Grunt,
        Lieutenant,
        Boss
    }

    /// <summary>
    /// Enemy template used to define new enemies.
    /// </summary>
    public struct EnemyTemplate
    {
        public String Name;
        public EnemyVisual Visual;
        public EnemyAI AI;
        public float Hitpoints;
        public float ShieldReactivationTime;
        public float RespawnDelay;
        public float CompressedDamages;
        public float FragmentedDamages;
        /// <summary>
        /// Counts are held as floats because the reader reads every one of these fields with
        /// ReadSingle.
        /// </summary>
        public float FragmentMaxCount;
        public float MaxFragmentationHitCount;
        public float MaxCompressionHitCount;
        public float MaxMeleeAttackDelay;

        /// <summary>
        /// The enemy bank keys on this, and enemy instances refer to templates by this name.
        /// </summary>
        public String Key { get { return Name; } }


        /// <summary>
        /// Creates a new template data structure for enemies.
        /// </summary>
        /// <param name="Name">Name of this enemy template.</param>
        /// <param name="Visual">Visual representation of the enemy's appearance on screen.</param>
        /// <param name="AI">Behaviour of the enemy.</param>
        /// <param name="Hitpoints">Number of hitpoints this enemy has before destruction.</param>
		public EnemyTemplate(string Name,
                    EnemyVisual Visual,
                    EnemyAI AI,
                    float Hitpoints,
                    float ShieldReactivationTime,
                    float RespawnDelay,
                    float CompressedDamages,
                    float FragmentedDamages,
                    float FragmentMaxCount,
                    float MaxFragmentationHitCount,
                    float MaxCompressionHitCount,
                    float MaxMeleeAttackDelay
            )
        {
            this.Name = Name;
            this.Visual = Visual;
            this.AI = AI;
            this.Hitpoints = Hitpoints;
            this.ShieldReactivationTime = ShieldReactivationTime;
            this.RespawnDelay = RespawnDelay;
            this.CompressedDamages = CompressedDamages;
            this.FragmentedDamages = FragmentedDamages;
            this.FragmentMaxCount = FragmentMaxCount;
            this.MaxFragmentationHitCount = MaxFragmentationHitCount;
            this.MaxCompressionHitCount = MaxCompressionHitCount;
            this.MaxMeleeAttackDelay = MaxMeleeAttackDelay;
        }
    }

    /// <summary>
    /// Enemy Bank description structure. Contains the array of enemies.
    /// but is dictionary is used in-code. This is a necessary bit to use the TypeReader.
    /// </summary>
    public class EnemyBankDescription
    {
		//following XNA naming convention.
        //if you don't like field with a capital letter, you can use a property instead.
        //but here we need a public field for the protected member of the reader calsses to access it.
        //and making field public makes it accessible in all classes.
        //while properties are accessible in all classes only when they are set as "public".
        public EnemyTemplate[] EnemyTemplates;
        //another note, those are references fields, passing them around is only about a 64 bits pointer passing. Structure is way bigger than 64 bits.
    }

    /// <summary>
    /// Actual, in-code, content structure. This is what you actually load in the content manager.
    /// </summary>
    public class EnemyBankContent
    {
        public Dictionary<string, EnemyTemplate> EnemyTemplates;

        /// <summary>
        /// A duplicate or null template name throws while the dictionary is built, and
        /// EnemyTemplates stays unset.
        /// </summary>
        private void Set(EnemyTemplate[] array)
        {
            Dictionary<string, EnemyTemplate> temp = new Dictionary<string, EnemyTemplate>();
            foreach (EnemyTemplate t in array)
            {
                temp.Add(t.Key, t);
            }

            EnemyTemplates = temp;
        }
        public EnemyBankContent(EnemyBankDescription desc)
        {
            Set(desc.EnemyTemplates);
        }
        public EnemyBankContent(EnemyTemplate[] EnemyTemplates)
        {
            Set(EnemyTemplates);
        }
        /// <summary>
        /// The dictionary is stored as given, so entries added to it later are visible here.
        /// </summary>
        public EnemyBankContent(Dictionary<string, EnemyTemplate> template)
        {
            this.EnemyTemplates = template;
        }
    }
}
