using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Particle3DSample
{
    /// <summary>
    /// Custom particle system for the smoke left by a hostile's explosion, drawn under the
    /// explosion's flames.
    /// </summary>
    public class ExplosionSmokeParticleSystem : ParticleSystem
    {
        public ExplosionSmokeParticleSystem(Game game, ContentManager content)
            : base(game, content)
        { }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "Content/Textures/smoke";

            // Each explosion adds 30 puffs lasting up to 2.5 s, so about thirteen explosions in
            // that time fill the pool.
            settings.MaxParticles = 400;

            settings.Duration = TimeSpan.FromSeconds(2.5);

            // Puffs last between 1.25 and 2.5 s.
            settings.DurationRandomness = 1;

            // Slower than the flames (2.4 to 3.6), so the smoke stays round the blast.
            settings.MinHorizontalVelocity = 0.5f;
            settings.MaxHorizontalVelocity = 1.5f;

            settings.MinVerticalVelocity = -0.5f;
            settings.MaxVerticalVelocity = 1.0f;

            // The smoke rises as it slows down.
            settings.Gravity = new Vector3(0, 0.5f, 0);

            settings.EndVelocity = 0.2f;

            // Normal alpha blending, so the dark puffs dim what lies behind.
            settings.MinColor = new Color(64, 64, 64, 160);
            settings.MaxColor = new Color(128, 128, 128, 96);

            settings.MinRotateSpeed = -1;
            settings.MaxRotateSpeed = 1;

            // Puffs start smaller than the flames (6) and spread beyond them.
            settings.MinStartSize = 3;
            settings.MaxStartSize = 5;

            settings.MinEndSize = 10;
            settings.MaxEndSize = 14;

            // The blast itself plays in real time, so does its smoke.
            settings.RealTime = true;
        }
    }
}
