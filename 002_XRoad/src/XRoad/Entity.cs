using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XRoad
{
    public abstract class Entity
    {
        /// <summary>
        /// Global List Of Entities
        /// </summary>
        static List<Entity> Entities = new List<Entity>();

        /// <summary>
        /// Entities to be deleted, in order not to affect iterator while checking.
        /// </summary>
        static List<Entity> EntitiesToBeDeleted = new List<Entity>();

        /// <summary>
        /// Entities to be added
        /// </summary>
        static List<Entity> EntitiesToBeAdded = new List<Entity>();

        /// <summary>
        /// Main Loop of logic for all Entities.
        /// </summary>
        /// <param name="dT"></param>
        public abstract void Update(float dT);

        /// <summary>
        /// A new entity joins Entities only at the end of the next UpdateAllEntities, so it is not
        /// updated in the pass that created it.
        /// </summary>
        public Entity()
        {
            // Add to global Entity set.
            EntitiesToBeAdded.Add(this);
        }
        public void Destroy()
        {
            // Additions are applied before deletions, so an entity created and destroyed within
            // the same pass does not end up in the list.
            EntitiesToBeDeleted.Add(this);
        }

        public static List<Entity> AllEntities
        {
            get
            {
                // Returns the live list, not a copy.
                return Entities;
            }
        }

        /// <summary>
        /// Main loop called by the game class, that wills call the update of all
        /// entities that share the same time steep.
        /// </summary>
        /// <param name="dT"></param>
        public static void UpdateAllEntities(float dT)
        {
            // Entities must not change during this loop, or the enumerator throws. That is why the
            // constructor and Destroy only queue changes.
            foreach (Entity entity in Entities)
            {
                entity.Update(dT);
            }
            foreach (Entity entity in EntitiesToBeAdded)
            {
                Entities.Add(entity);
            }
            EntitiesToBeAdded.Clear();
            foreach (Entity entity in EntitiesToBeDeleted)
            {
                Entities.Remove(entity);
            }
            EntitiesToBeDeleted.Clear();
        }
    }
}
