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

    public class SamplerStateCollection
    {
        readonly SamplerState[] states = new SamplerState[16];

        internal SamplerStateCollection()
        {
            for (int i = 0; i < states.Length; i++)
            {
                states[i] = new SamplerState();
            }
        }

        public SamplerState this[int index]
        {
            get { return states[index]; }
        }
    }
}
