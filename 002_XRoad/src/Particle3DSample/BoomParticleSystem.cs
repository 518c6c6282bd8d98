using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Particle3DSample
{
    /// <summary>
    /// Custom particle system for creating a fiery explosion effect.
    /// </summary>
    public class BoomParticleSystem : ParticleSystem
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BoomParticleSystem(Game game, ContentManager content)
            : base(game, content)
        {
        }


        /// <summary>
        /// Set up the constants that will control the look of our particle system.
        /// </summary>
        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "Content/Textures/booom";

            // At most 16 particles are alive at once.
            settings.MaxParticles = 16;

            settings.Duration = TimeSpan.FromSeconds(1);

            settings.DurationRandomness = 0;

            // With all velocities zero, particles stay where they were emitted and only grow.
            settings.MinHorizontalVelocity = 0;
            settings.MaxHorizontalVelocity = 0;

            settings.MinVerticalVelocity = -0;
            settings.MaxVerticalVelocity = 0;

            settings.EndVelocity = 0.0f;

            // Under additive blending, black adds nothing, so particles range from dim grey to
            // invisible.
            settings.MinColor = Color.Gray;
            settings.MaxColor = Color.Black;

            settings.MinRotateSpeed = 0;
            settings.MaxRotateSpeed = 0;

            // Start size is 5.95 and end size is 13.6.
            settings.MinStartSize = 35 * 0.17f;
            settings.MaxStartSize = 35 * 0.17f;

            settings.MinEndSize = 80 * 0.17f;
            settings.MaxEndSize = 80 * 0.17f;

            // Use additive blending.
            settings.SourceBlend = Blend.SourceAlpha;
            settings.DestinationBlend = Blend.One;

            settings.RealTime = true;
        }
    }
}
