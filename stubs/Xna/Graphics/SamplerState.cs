// Stand-in for XNA Framework 1.0: the device's sampler states, kept and not acted on.
namespace Microsoft.Xna.Framework.Graphics
{
    public class SamplerState
    {
        internal SamplerState()
        {
        }

        public TextureAddressMode AddressU { get; set; }

        public TextureAddressMode AddressV { get; set; }
    }
}
