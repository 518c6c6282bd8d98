// Stand-in for XNA Framework 1.0: an effect that keeps its parameters and runs no shader.
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// The shader code is missing, so the effect knows no names of its own: any parameter asked
    /// for by name exists and keeps the last value set. It has one technique of one pass.
    /// </summary>
    public class Effect
    {
        internal Effect(GraphicsDevice graphicsDevice)
        {
            CurrentTechnique = Techniques[0];
        }

        public EffectParameterCollection Parameters { get; } = new EffectParameterCollection();

        public EffectTechniqueCollection Techniques { get; } = new EffectTechniqueCollection();

        public EffectTechnique CurrentTechnique { get; }

        public void Begin()
        {
        }

        public void End()
        {
        }

        public void CommitChanges()
        {
        }

        /// <summary>
        /// The blank effect the content manager gives for an effect asset (the shader is missing).
        /// </summary>
        internal static Effect CreatePlaceholder(GraphicsDevice d)
        {
            return new Effect(d);
        }
    }

    public class EffectPool
    {
    }
}
