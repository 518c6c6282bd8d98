// Stand-in for XNA Framework 1.0: the base of the textures.
namespace Microsoft.Xna.Framework.Graphics
{
    public abstract class Texture
    {
    }
}
