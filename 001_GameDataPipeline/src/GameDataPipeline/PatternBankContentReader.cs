using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
 
using GameData;

namespace GameDataPipeline
{
    /// <summary>
    /// This class is used for the initial loading of the PatternBank pipeline.
    /// It is called automatically by the content manager.
    /// 
    /// This method MUST return a PatternBankContent object, NOT a PatternBankDescription object.
    /// </summary>
    public class PatternBankContentReader : ContentTypeReader<PatternBankContent>
    {
        /// <summary>
        /// The pattern dictionary is wrapped as read, so its keys are those that were written.
        /// </summary>
        protected override PatternBankContent Read(ContentReader input, PatternBankContent existingInstance)
        {
            Dictionary<string, Pattern> dict = input.ReadObject<Dictionary<string, Pattern>>();
            return new PatternBankContent(dict);
        }
    }
}
