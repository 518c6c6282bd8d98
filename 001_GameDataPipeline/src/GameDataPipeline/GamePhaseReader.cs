using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
 
using GameData;

namespace GameDataPipeline
{
    /// <summary>
    /// This class is used to read a single GamePhase.
    /// It is called automatically by the content manager.
    /// </summary>
    public class GamePhaseReader : ContentTypeReader<GamePhase>
    {
        /// <summary>
        /// Fields are read in the exact order they were written, so reordering these reads shifts
        /// every value after them.
        /// </summary>
        protected override GamePhase Read(ContentReader input, GamePhase existingInstance)
        {
            string n = input.ReadString();
            // The enemy array is read as a nested object, so each element goes through its own
            // reader.
            EnemyInstance[] e = input.ReadObject<EnemyInstance[]>();
            return new GamePhase(n, e);
        }
    }
}
