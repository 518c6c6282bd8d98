namespace Particle3DSample
{
    using Microsoft.Xna.Framework.Content;

    /// <summary>
    /// Player two's exhaust: the same trail as PropulsionParticleSystem, in a system of its own so
    /// that each system follows one character.
    /// </summary>
    public class Propulsion2ParticleSystem : PropulsionParticleSystem
    {
        public Propulsion2ParticleSystem(Microsoft.Xna.Framework.Game game, ContentManager content)
            : base(game, content)
        {
        }
    }
}
