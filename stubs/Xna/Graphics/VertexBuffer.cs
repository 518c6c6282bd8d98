// Stand-in for XNA Framework 1.0: a vertex buffer; the device draws nothing, so the data goes nowhere.
namespace Microsoft.Xna.Framework.Graphics
{
    public class VertexBuffer
    {
        public VertexBuffer(GraphicsDevice graphicsDevice, int sizeInBytes, ResourceUsage usage, ResourceManagementMode resourceManagementMode)
        {
        }

        public void SetData<T>(T[] data) where T : struct
        {
        }
    }
}
