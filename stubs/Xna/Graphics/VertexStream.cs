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

    public class VertexStreamCollection
    {
        readonly VertexStream[] streams = new VertexStream[16];

        internal VertexStreamCollection()
        {
            for (int i = 0; i < streams.Length; i++)
            {
                streams[i] = new VertexStream();
            }
        }

        public VertexStream this[int index]
        {
            get { return streams[index]; }
        }
    }
}
