// Stand-in for XNA Framework 1.0: a 2D texture with a size and no pixels.
namespace Microsoft.Xna.Framework.Graphics
{
    public class Texture2D : Texture
    {
        internal Texture2D(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }

        /// <summary>
        /// The blank texture the content manager gives for a texture asset (the art is missing).
        /// </summary>
        internal static Texture2D CreatePlaceholder(GraphicsDevice d)
        {
            return new Texture2D(64, 64);
        }
    }
}
