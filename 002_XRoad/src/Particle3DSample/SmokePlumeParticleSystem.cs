/*
 * Sets up a slow, drifting smoke plume on its ParticleSystem base. Up to 600 particles live ten
 * seconds each. They leave with random upward and sideways speed, and gravity pulls them toward
 * negative X and down, so the plume leans over time. Each particle grows from 5–10 units to 50–200
 * units.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Particle3DSample
{
    /// <summary>
    /// Custom particle system for creating a 3D smoke plume effect.
    /// </summary>
    public class SmokePlumeParticleSystem : ParticleSystem
    {
        public SmokePlumeParticleSystem(Game game, ContentManager content)
            : base(game, content)
        { }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "Content/Textures/smoke";

            settings.MaxParticles = 600;

            settings.Duration = TimeSpan.FromSeconds(10);

            settings.MinHorizontalVelocity = 0;
            settings.MaxHorizontalVelocity = 15;

            settings.MinVerticalVelocity = 10;
            settings.MaxVerticalVelocity = 20;

            // This is a constant acceleration rather than a pull straight down: the -20 on X bends
            // the rising smoke sideways, while the -5 on Y slowly cancels the 10–20 upward start
            // speed.
            settings.Gravity = new Vector3(-20, -5, 0);

            settings.EndVelocity = 0.75f;

            settings.MinRotateSpeed = -1;
            settings.MaxRotateSpeed = 1;

            settings.MinStartSize = 5;
            settings.MaxStartSize = 10;

            // Specify that the smoke expands as it ages.
            settings.MinEndSize = 50;
            settings.MaxEndSize = 200;
        }
    }
}
