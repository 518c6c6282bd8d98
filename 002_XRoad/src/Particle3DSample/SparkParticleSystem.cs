/*
 * Configures a spark effect with no Update logic of its own. Callers add the particles, which last
 * half a second, spin at a rate between -10 and 10, and grow from 0.08–0.12 to 0.18–0.42 in size.
 */
namespace Particle3DSample
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using XRoad;

    public class SparkParticleSystem : ParticleSystem
    {
        public SparkParticleSystem(Microsoft.Xna.Framework.Game game, ContentManager content)
            : base(game, content)
        {
        }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "Content/Textures/spark";
            settings.MaxParticles = 2048;
            settings.Duration = TimeSpan.FromSeconds(0.5);
            settings.MinHorizontalVelocity = 0f;
            settings.MaxHorizontalVelocity = 0f;
            settings.MinVerticalVelocity = 0f;
            settings.MaxVerticalVelocity = 0f;
            settings.Gravity = new Vector3(0f, 0f, 0f) * 1f;
            settings.EndVelocity = 0f;
            settings.MinRotateSpeed = -10f;
            settings.MaxRotateSpeed = 10f;
            settings.MinStartSize = 0.08f;
            settings.MaxStartSize = 0.12f;
            settings.MinEndSize = 0.18f;
            settings.MaxEndSize = 0.42f;
            settings.SourceBlend = Blend.DestinationColor;
            // DestinationColor with SourceColor sums to twice source times destination, so the
            // 0x80 gray leaves the scene nearly unchanged and the bluish-white end brightens it.
            settings.DestinationBlend = Blend.SourceColor;
            settings.MaxColor = new Color(0x80, 0x80, 0x80);
            settings.MinColor = new Color(0xc0, 0xc0, 0xff);
            settings.RealTime = true;
        }
    }
}
