using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
 
using GameData;

namespace GameDataPipeline
{
    /// <summary>
    /// This class is used for the initial loading of the WeaponBank pipeline.
    /// It is called automatically by the content manager.
    /// 
    /// This method MUST return a WeaponBankContent object, NOT a WeaponBankDescription object.
    /// </summary>
    public class WeaponBankContentReader : ContentTypeReader<WeaponBankContent>
    {
        /// <summary>
        /// The weapon dictionary is wrapped as read, without rebuilding it by Key.
        /// </summary>
        protected override WeaponBankContent Read(ContentReader input, WeaponBankContent existingInstance)
        {
            Dictionary<string, WeaponTemplate> dict = input.ReadObject<Dictionary<string, WeaponTemplate>>();
            return new WeaponBankContent(dict);
        }
    }
}
