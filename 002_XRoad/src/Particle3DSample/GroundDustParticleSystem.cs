using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Particle3DSample
{
    /// <summary>
    /// Custom particle system for dust raised from the ground: low puffs that spread, settle and
    /// fade.
    /// </summary>
    public class GroundDustParticleSystem : ParticleSystem
    {
        public GroundDustParticleSystem(Game game, ContentManager content)
            : base(game, content)
        { }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "Content/Textures/smoke";

            settings.MaxParticles = 512;

            // Puffs last between 0.75 and 1.5 s.
            settings.Duration = TimeSpan.FromSeconds(1.5);
            settings.DurationRandomness = 1;

            // Half of a moving emitter's speed is kept, so dust trails behind what raises it.
            settings.EmitterVelocitySensitivity = 0.5f;

            // Spreads along the ground, barely lifting.
            settings.MinHorizontalVelocity = 0.5f;
            settings.MaxHorizontalVelocity = 1.0f;

            settings.MinVerticalVelocity = 0;
            settings.MaxVerticalVelocity = 0.25f;

            settings.Gravity = new Vector3(0, -0.5f, 0);

            settings.EndVelocity = 0.1f;

            // Sandy brown, half transparent, under normal alpha blending.
            settings.MinColor = new Color(140, 120, 90, 128);
            settings.MaxColor = new Color(180, 160, 130, 64);

            settings.MinRotateSpeed = -1;
            settings.MaxRotateSpeed = 1;

            settings.MinStartSize = 0.5f;
            settings.MaxStartSize = 1.0f;

            settings.MinEndSize = 2;
            settings.MaxEndSize = 3;
        }
    }
}
