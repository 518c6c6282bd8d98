using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
 
using GameData;

namespace GameDataPipeline
{
    /// <summary>
    /// This class is used for the initial loading of the EnemyBank pipeline.
    /// It is called automatically by the content manager.
    /// 
    /// This method MUST return an EnemyBankContent object, NOT an EnemyBankDescription object.
    /// </summary>
    public class EnemyBankContentReader : ContentTypeReader<EnemyBankContent>
    {
        /// <summary>
        /// The entire enemy bank arrives as one keyed dictionary and is wrapped without copying.
        /// </summary>
        protected override EnemyBankContent Read(ContentReader input, EnemyBankContent existingInstance)
        {
            Dictionary<string, EnemyTemplate> dict = input.ReadObject<Dictionary<string, EnemyTemplate>>();
            return new EnemyBankContent(dict);
        }
    }
}
