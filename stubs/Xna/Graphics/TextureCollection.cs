// Stand-in for XNA Framework 1.0: the textures bound to the device's samplers.
namespace Microsoft.Xna.Framework.Graphics
{
    public class TextureCollection
    {
        readonly Texture[] textures = new Texture[16];

        internal TextureCollection()
        {
        }

        public Texture this[int index]
        {
            get { return textures[index]; }
            set { textures[index] = value; }
        }
    }
}
