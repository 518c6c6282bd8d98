// Stand-in for XNA Framework 1.0: the graphics device, a renderer that draws no pixels.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Keeps the render states the game sets and draws nothing. The one thing it shows is the
    /// text of each frame: the strings SpriteBatch.DrawString records, printed by Present.
    /// </summary>
    public class GraphicsDevice
    {
        /// <summary>
        /// Present prints the frames only when this is set (Game.Run sets it; tests stepping
        /// frames leave it off).
        /// </summary>
        internal static bool PrintFrames;

        readonly List<FrameString> frame = new List<FrameString>();
        List<string> lastPrinted = new List<string>();

        /// <summary>
        /// The lines of the last frame shown, printed or not (tests read the screen here).
        /// </summary>
        internal List<string> LastFrame = new List<string>();

        internal GraphicsDevice(int backBufferWidth, int backBufferHeight)
        {
            Viewport = new Viewport { Width = backBufferWidth, Height = backBufferHeight };
            DepthStencilBuffer = new DepthStencilBuffer(this, backBufferWidth, backBufferHeight, DepthFormat.Depth24, MultiSampleType.None, 0);
        }

        public RenderState RenderState { get; } = new RenderState();

        public DeviceSlots<SamplerState> SamplerStates { get; } = new DeviceSlots<SamplerState>(16, () => new SamplerState());

        public ClipPlaneCollection ClipPlanes { get; } = new ClipPlaneCollection();

        public TextureCollection Textures { get; } = new TextureCollection();

        public DeviceSlots<VertexStream> Vertices { get; } = new DeviceSlots<VertexStream>(16, () => new VertexStream());

        public IndexBuffer Indices { set { } }

        public VertexDeclaration VertexDeclaration { set { } }

        public Viewport Viewport { get; }

        public DepthStencilBuffer DepthStencilBuffer { get; set; }

        public void Clear(Color color)
        {
        }

        public void Clear(ClearOptions options, Color color, float depth, int stencil)
        {
        }

        public void SetRenderTarget(int renderTargetIndex, RenderTarget2D renderTarget)
        {
        }

        public void ResolveRenderTarget(int renderTargetIndex)
        {
        }

        public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount)
        {
        }

        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primitiveCount)
        {
        }

        /// <summary>
        /// Shows the frame: its strings top to bottom (Y, then X), a non-white colour appended as
        /// " [r,g,b]", fully transparent strings left out, then "---". Printed only when
        /// PrintFrames is set and the lines differ from the last printed frame.
        /// </summary>
        public void Present()
        {
            List<string> lines = frame
                .Where(s => s.Color.A != 0)
                .OrderBy(s => s.Position.Y)
                .ThenBy(s => s.Position.X)
                .Select(s => s.Color.R == 255 && s.Color.G == 255 && s.Color.B == 255
                    ? s.Text
                    : s.Text + " [" + s.Color.R + "," + s.Color.G + "," + s.Color.B + "]")
                .ToList();
            frame.Clear();
            LastFrame = lines;

            if (PrintFrames && !lines.SequenceEqual(lastPrinted))
            {
                foreach (string line in lines)
                {
                    Console.WriteLine(line);
                }
                Console.WriteLine("---");
                lastPrinted = lines;
            }
        }

        internal void RecordString(string text, Vector2 position, Color color)
        {
            frame.Add(new FrameString { Text = text, Position = position, Color = color });
        }

        /// <summary>
        /// An opaque sprite has covered the whole viewport: what the frame drew before it is hidden.
        /// </summary>
        internal void CoverFrame()
        {
            frame.Clear();
        }

        struct FrameString
        {
            public string Text;
            public Vector2 Position;
            public Color Color;
        }
    }
}
