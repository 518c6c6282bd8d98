/*
 * Rebuilds one EnemyTemplate from compiled content by reading a string, two enums stored as 32-bit
 * integers, then nine floats, all in a fixed order. EnemyBankContentReader reaches it when it
 * reads its dictionary of templates.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
 
using GameData;

namespace GameDataPipeline
{
    /// <summary>
    /// This class is used to read a single EnemyTemplate.
    /// It is called automatically by the content manager.
    /// </summary>
    public class EnemyTemplateReader : ContentTypeReader<EnemyTemplate>
    {
        protected override EnemyTemplate Read(ContentReader input, EnemyTemplate existingInstance)
        {
            string n = input.ReadString();
            // The cast does no range check, so an integer beyond the declared members yields an
            // unnamed enum value rather than an error.
            EnemyVisual v = (EnemyVisual)input.ReadInt32();
            EnemyAI a = (EnemyAI)input.ReadInt32();
            // All nine remaining fields are floats, so reading them in a different order than they
            // were written silently shifts values between fields instead of failing.
            float h = input.ReadSingle();
            float st = input.ReadSingle();
            float r = input.ReadSingle();
            float c = input.ReadSingle();
            float f = input.ReadSingle();
            float fmc = input.ReadSingle();
            float fhc = input.ReadSingle();
            float chc = input.ReadSingle();
            float mmad = input.ReadSingle();
            return new EnemyTemplate(n, v, a, h, st, r, c, f, fmc, fhc, chc, mmad);
        }
    }
}
