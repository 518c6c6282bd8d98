using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
 
using GameData;

namespace GameDataPipeline
{
    /// <summary>
    /// This class is used to read a single Pattern.
    /// It is called automatically by the content manager.
    /// </summary>
    public class PatternReader : ContentTypeReader<Pattern>
    {
        /// <summary>
        /// Reads alternate between floats and ints, so the writer's types must match exactly or all
        /// later fields are corrupted.
        /// </summary>
        protected override Pattern Read(ContentReader input, Pattern existingInstance)
        {
            string n = input.ReadString();
            float s = input.ReadSingle();
            int bpw = input.ReadInt32();
            float waa = input.ReadSingle();
            int wc = input.ReadInt32();
            float sbw = input.ReadSingle();
            float rbw = input.ReadSingle();
            return new Pattern(n, s, bpw, waa, wc, sbw, rbw);
        }
    }
}
