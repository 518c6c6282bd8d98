using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
 
using GameData;

namespace GameDataPipeline
{
    /// <summary>
    /// This class is used for the initial loading of the GamePhase pipeline.
    /// It is called automatically by the content manager.
    /// 
    /// This method MUST return a GamePhaseContent object, NOT a GamePhaseDescription object.
    /// </summary>
    public class GamePhaseContentReader : ContentTypeReader<GamePhaseContent>
    {
        /// <summary>
        /// The dictionary is read as one object, so each value goes through its own element reader;
        /// the whole bank is rebuilt on every load and existingInstance is ignored.
        /// </summary>
        protected override GamePhaseContent Read(ContentReader input, GamePhaseContent existingInstance)
        {
            // Duplicate keys cannot occur here because the dictionary was already keyed when it
            // was written.
            Dictionary<string, GamePhase> dict = input.ReadObject<Dictionary<string, GamePhase>>();
            return new GamePhaseContent(dict);
        }
    }
}
