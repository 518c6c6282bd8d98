using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
 
using GameData;

namespace GameDataPipeline
{
    /// <summary>
    /// This class is used to read a single EnemyInstance.
    /// It is called automatically by the content manager.
    /// </summary>
    public class EnemyInstanceReader : ContentTypeReader<EnemyInstance>
    {
        /// <summary>
        /// The read order must match the writer: location, model, mobile, weaponry, respawn delay.
        /// </summary>
        protected override EnemyInstance Read(ContentReader input, EnemyInstance existingInstance)
        {
            Vector2 l = input.ReadVector2();
            string em = input.ReadString();
            bool m = input.ReadBoolean();
            // Weaponry holds weapon names to be looked up in the weapon bank, not the templates
            // themselves.
            string[] y = input.ReadObject<string[]>();
            float d = input.ReadSingle();
            return new EnemyInstance(l, em, m, y, d);
        }
    }
}
