/*
 * Sets up a rocket exhaust trail effect by filling in the settings for its ParticleSystem base. It
 * uses a smoke texture, a pool of 1024 particles and a life of 1.15 seconds per particle. Random
 * horizontal and vertical velocity and gravity are all zero, so the only velocity source set here
 * is the emitter's own motion, weighted by a sensitivity of 0.5. Particles spin either way and
 * shrink from a random start size.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Particle3DSample
{
    /// <summary>
    /// Custom particle system for creating a flame and smoke exhaust
    /// trail from a rocket projectile.
    /// </summary>
    public class RocketSmokeParticleSystem : ParticleSystem
    {
        public RocketSmokeParticleSystem(Game game, ContentManager content)
            : base(game, content)
        { }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "Content/Textures/smoke";
            settings.MaxParticles = 1024;
            settings.Duration = TimeSpan.FromSeconds(1.15);
            settings.EmitterVelocitySensitivity = 0.5f;
            settings.MinHorizontalVelocity = 0;
            settings.MaxHorizontalVelocity = 0;
            settings.MinVerticalVelocity = 0;
            settings.MaxVerticalVelocity = 0;

            settings.Gravity = new Vector3(0, 0, 0) * 1.0f;
            settings.EndVelocity = 0.075f;
            settings.MinRotateSpeed = -10;
            settings.MaxRotateSpeed = 10;

            settings.MinStartSize = 0.45f;
            settings.MaxStartSize = 0.75f;

            // Min and max end size are equal, so every particle ends at the same size whatever its
            // random start size between 0.45 and 0.75 was.
            settings.MinEndSize = 0.19999999f;
            settings.MaxEndSize = 0.19999999f;

            settings.SourceBlend = Blend.SourceAlpha;
            settings.DestinationBlend = Blend.One;

            settings.MinColor = new Color(28, 18, 9);
            settings.MaxColor = new Color(13, 13, 13);
        }
    }
}
