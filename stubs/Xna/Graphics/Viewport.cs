// Stand-in for XNA Framework 1.0: the viewport of the device.
namespace Microsoft.Xna.Framework.Graphics
{
    public struct Viewport
    {
        public int X { get; }

        public int Y { get; }

        public int Width { get; set; }

        public int Height { get; set; }
    }
}
