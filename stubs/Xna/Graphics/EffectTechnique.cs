// Stand-in for XNA Framework 1.0: effect techniques and their passes.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// A technique of one pass.
    /// </summary>
    public class EffectTechnique
    {
        internal EffectTechnique()
        {
        }

        public EffectPassCollection Passes { get; } = new EffectPassCollection();
    }

    public class EffectPass
    {
        internal EffectPass()
        {
        }

        /// <summary>
        /// Begin and End do nothing here; in XNA, Begin sets the pass's shaders and render states
        /// on the device.
        /// </summary>
        public void Begin()
        {
        }

        public void End()
        {
        }
    }

    public class EffectPassCollection
    {
        readonly EffectPass[] passes = { new EffectPass() };

        internal EffectPassCollection()
        {
        }

        public EffectPass this[int index]
        {
            get { return passes[index]; }
        }

        public IEnumerator<EffectPass> GetEnumerator()
        {
            return ((IEnumerable<EffectPass>)passes).GetEnumerator();
        }
    }

    public class EffectTechniqueCollection
    {
        readonly EffectTechnique[] techniques = { new EffectTechnique() };

        internal EffectTechniqueCollection()
        {
        }

        public EffectTechnique this[int index]
        {
            get { return techniques[index]; }
        }
    }
}
