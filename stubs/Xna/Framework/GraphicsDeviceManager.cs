// Stand-in for XNA Framework 1.0: GraphicsDeviceManager and IGraphicsDeviceService.
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Graphics
{
    public interface IGraphicsDeviceService
    {
        GraphicsDevice GraphicsDevice { get; }
    }
}

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Registered as the game's IGraphicsDeviceService when made; the device comes at the game's start.
    /// </summary>
    public class GraphicsDeviceManager : IGraphicsDeviceService
    {
        GraphicsDevice device;

        public GraphicsDeviceManager(Game game)
        {
            PreferredBackBufferWidth = 800;
            PreferredBackBufferHeight = 600;
            game.graphicsDeviceManager = this;
            game.Services.AddService(typeof(IGraphicsDeviceService), this);
        }

        public int PreferredBackBufferWidth { get; set; }
        public int PreferredBackBufferHeight { get; set; }
        public bool PreferMultiSampling { get; set; }
        public bool SynchronizeWithVerticalRetrace { get; set; }
        public SurfaceFormat PreferredBackBufferFormat { get; set; }
        public ShaderProfile MinimumVertexShaderProfile { get; set; }
        public ShaderProfile MinimumPixelShaderProfile { get; set; }

        public GraphicsDevice GraphicsDevice { get { return device; } }

        internal void CreateDevice()
        {
            // Only the two back-buffer sizes reach the device; the other preferences are stored
            // and ignored here, while XNA applies them when it creates the device.
            device = new GraphicsDevice(PreferredBackBufferWidth, PreferredBackBufferHeight);
        }
    }
}
