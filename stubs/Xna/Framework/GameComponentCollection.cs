// Stand-in for XNA Framework 1.0: GameComponentCollection.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework
{
    public sealed class GameComponentCollection : IEnumerable<IGameComponent>
    {
        Game game;
        List<IGameComponent> items = new List<IGameComponent>();

        internal GameComponentCollection(Game game)
        {
            this.game = game;
        }

        public int Count { get { return items.Count; } }

        public IGameComponent this[int index] { get { return items[index]; } }

        /// <summary>
        /// Once the game has initialized its components, one added is initialized and loaded at once.
        /// </summary>
        public void Add(IGameComponent item)
        {
            // A component already in the list is added again here, unlike XNA, which throws
            // ArgumentException; no ComponentAdded event is raised either.
            items.Add(item);
            if (game.ComponentsStarted)
            {
                Game.StartComponent(item);
            }
        }

        public bool Remove(IGameComponent item)
        {
            if (!items.Remove(item))
            {
                return false;
            }
            DrawableGameComponent drawable = item as DrawableGameComponent;
            if (game.ComponentsStarted && drawable != null)
            {
                drawable.UnloadAll();
            }
            return true;
        }

        public bool Contains(IGameComponent item)
        {
            return items.Contains(item);
        }

        internal IGameComponent[] ToArray()
        {
            return items.ToArray();
        }

        public IEnumerator<IGameComponent> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
