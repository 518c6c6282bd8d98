// Stand-in for XNA Framework 1.0: the device's render states, kept and not acted on.
namespace Microsoft.Xna.Framework.Graphics
{
    public class RenderState
    {
        internal RenderState()
        {
        }

        public bool AlphaBlendEnable { get; set; }

        public BlendFunction AlphaBlendOperation { get; set; }

        public Blend SourceBlend { get; set; }

        public Blend DestinationBlend { get; set; }

        public CullMode CullMode { get; set; }

        public bool DepthBufferEnable { get; set; }

        /// <summary>
        /// This starts false, like every property here at its C# default, whereas XNA reports the
        /// device's state, in which depth writes start enabled.
        /// </summary>
        public bool DepthBufferWriteEnable { get; set; }

        public float SlopeScaleDepthBias { get; set; }

        public bool PointSpriteEnable { get; set; }

        public float PointSizeMax { get; set; }
    }
}
