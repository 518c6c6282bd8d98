// Stand-in for XNA Framework 1.0: a vertex declaration.
namespace Microsoft.Xna.Framework.Graphics
{
    public class VertexDeclaration
    {
        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements)
        {
        }
    }
}
