using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
 
using GameData;

namespace GameDataPipeline
{
    /// <summary>
    /// This class is used to read a single LevelStruct.
    /// It is called automatically by the content manager.
    /// </summary>
    public class LevelStructReader : ContentTypeReader<LevelStruct>
    {
        /// <summary>
        /// Phases are names, resolved later against the game phase bank, in playing order.
        /// </summary>
        protected override LevelStruct Read(ContentReader input, LevelStruct existingInstance)
        {
            string bs = input.ReadString();
            string[] ss = input.ReadObject<string[]>();
            return new LevelStruct(bs, ss);
        }
    }
}
