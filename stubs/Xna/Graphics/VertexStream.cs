// Stand-in for XNA Framework 1.0: the device's vertex streams.
namespace Microsoft.Xna.Framework.Graphics
{
    public class VertexStream
    {
        internal VertexStream()
        {
        }

        public void SetSource(VertexBuffer vb, int offsetInBytes, int vertexStride)
        {
        }
    }
}
