// Stand-in for XNA Framework 1.0: a depth buffer, which holds nothing.
namespace Microsoft.Xna.Framework.Graphics
{
    public class DepthStencilBuffer
    {
        public DepthStencilBuffer(GraphicsDevice graphicsDevice, int width, int height, DepthFormat format, MultiSampleType multiSampleType, int multiSampleQuality)
        {
        }

        public void Dispose()
        {
        }
    }
}
