using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

using GameData;

namespace GameDataPipeline
{
    /// <summary>
    /// This class is used to read a single WeaponTemplate.
    /// It is called automatically by the content manager.
    /// </summary>
    public class WeaponTemplateReader : ContentTypeReader<WeaponTemplate>
    {
        /// <summary>
        /// Pattern is read as a name string that refers to an entry in the pattern bank.
        /// </summary>
        protected override WeaponTemplate Read(ContentReader input, WeaponTemplate existingInstance)
        {
            string n = input.ReadString();
            // Both enums are stored as Int32 values; reordering their members changes what
            // existing content means.
            WeaponVisual v = (WeaponVisual)input.ReadInt32();
            ProjectileType p = (ProjectileType)input.ReadInt32();
            string pt = input.ReadString();
            float h = input.ReadSingle();
            float r = input.ReadSingle();
            float rs = input.ReadSingle();
            return new WeaponTemplate(n, v, p, pt, h, r, rs);
        }
    }
}
