// Stand-in for XNA Framework 1.0: a vertex with a position, a colour and texture coordinates.
namespace Microsoft.Xna.Framework.Graphics
{
    public struct VertexPositionColorTexture
    {
        public static readonly VertexElement[] VertexElements = new[] {
            new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),
            new VertexElement(0, 12, VertexElementFormat.Color, VertexElementMethod.Default, VertexElementUsage.Color, 0),
            new VertexElement(0, 16, VertexElementFormat.Vector2, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0)};

        /// <summary>
        /// The arguments are dropped: unlike XNA, this vertex keeps no Position, Color or
        /// TextureCoordinate fields.
        /// </summary>
        public VertexPositionColorTexture(Vector3 position, Color color, Vector2 textureCoordinate)
        {
        }

        public static int SizeInBytes
        {
            get { return 24; }
        }
    }
}
