using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
 
using GameData;

namespace GameDataPipeline
{
    /// <summary>
    /// This class is used for the initial loading of the LevelBank pipeline.
    /// It is called automatically by the content manager.
    /// 
    /// This method MUST return a LevelBankContent object, NOT a LevelBankDescription object.
    /// </summary>
    public class LevelBankContentReader : ContentTypeReader<LevelBankContent>
    {
        /// <summary>
        /// The level bank dictionary is read whole; nothing checks that the phase names it contains
        /// exist.
        /// </summary>
        protected override LevelBankContent Read(ContentReader input, LevelBankContent existingInstance)
        {
            Dictionary<string, LevelStruct> dict = input.ReadObject<Dictionary<string, LevelStruct>>();
            return new LevelBankContent(dict);
        }
    }
}
