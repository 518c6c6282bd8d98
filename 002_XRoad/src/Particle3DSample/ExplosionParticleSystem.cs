using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Particle3DSample
{
    /// <summary>
    /// Custom particle system for creating a fiery explosion effect.
    /// </summary>
    public class ExplosionParticleSystem : ParticleSystem
    {
        public ExplosionParticleSystem(Game game, ContentManager content)
            : base(game, content)
        { }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "Content/Textures/explosion";

            // Each hostile explosion adds 30 particles lasting about 1 s. Roughly six explosions
            // at once fill the 200-particle pool.
            settings.MaxParticles = 200;

            settings.Duration = TimeSpan.FromSeconds(1);

            settings.DurationRandomness = 0.25f;

            // Base speeds are scaled by 6, which gives 2.4 to 3.6 horizontally and -2.4 to 2.4
            // vertically.
            settings.MinHorizontalVelocity = 0.4f * 6;
            settings.MaxHorizontalVelocity = 0.6f * 6;

            settings.MinVerticalVelocity = -0.4f * 6;
            settings.MaxVerticalVelocity = 0.4f * 6;

            settings.EndVelocity = 0;

            settings.MinColor = Color.Gray;
            settings.MaxColor = Color.Gray;

            settings.MinRotateSpeed = -1;
            settings.MaxRotateSpeed = 1;

            settings.MinStartSize = 6;
            settings.MaxStartSize = 6;

            // Particles start at size 6 and grow to between 6 and 12.
            settings.MinEndSize = 6;
            settings.MaxEndSize = 12;

            // Use particle blend modes to make the particles brighten over the top
            // of whatever was underneath them, whether that be terrain or trees or
            // whatever. If we used normal alpha blending, the particles would hide
            // the thing they were drawn on top of.

            // With a particle system using normal alpha blending, the billboards need to
            // be sorted in back to front order so the nearer ones are drawn on top of the
            // more distant ones. Switching to additive blending means we can skip the
            // sorting step, which is a performance boost. But the real advantage is that
            // additive particles will never hide whatever is drawn behind them.
            settings.SourceBlend = Blend.SourceAlpha;
            settings.DestinationBlend = Blend.One;

            settings.RealTime = true;
        }
    }
}
