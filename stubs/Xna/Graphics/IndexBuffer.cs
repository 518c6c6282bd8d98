// Stand-in for XNA Framework 1.0: an index buffer (the placeholder models have none).
namespace Microsoft.Xna.Framework.Graphics
{
    public class IndexBuffer
    {
    }
}
