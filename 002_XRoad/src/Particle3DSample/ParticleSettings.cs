using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Particle3DSample
{
    /// <summary>
    /// The constants of a particle system, filled in by its InitializeSettings. Each particle
    /// picks its own values between the Min and Max of a range.
    /// </summary>
    public class ParticleSettings
    {
        /// <summary>
        /// Loaded through the system's ContentManager.
        /// </summary>
        public string TextureName;

        /// <summary>
        /// Size of the ring: while this many particles are alive, new ones are dropped.
        /// </summary>
        public int MaxParticles;

        /// <summary>
        /// Longest life of a particle.
        /// </summary>
        public TimeSpan Duration;

        /// <summary>
        /// Particles age up to 1 + DurationRandomness times faster, so their life lies between
        /// Duration / (1 + DurationRandomness) and Duration.
        /// </summary>
        public float DurationRandomness;

        /// <summary>
        /// Share of the velocity given to AddParticle that the particle keeps.
        /// </summary>
        public float EmitterVelocitySensitivity = 1;

        /// <summary>
        /// Speed in a random direction of the XZ plane.
        /// </summary>
        public float MinHorizontalVelocity;
        public float MaxHorizontalVelocity;

        /// <summary>
        /// Speed along Y.
        /// </summary>
        public float MinVerticalVelocity;
        public float MaxVerticalVelocity;

        public Vector3 Gravity = Vector3.Zero;

        /// <summary>
        /// Velocity at the end of the life, as a factor of the starting one.
        /// </summary>
        public float EndVelocity = 1;

        public Color MinColor = Color.White;
        public Color MaxColor = Color.White;

        /// <summary>
        /// Radians per second.
        /// </summary>
        public float MinRotateSpeed;
        public float MaxRotateSpeed;

        public float MinStartSize;
        public float MaxStartSize;

        public float MinEndSize;
        public float MaxEndSize;

        public Blend SourceBlend = Blend.SourceAlpha;
        public Blend DestinationBlend = Blend.InverseSourceAlpha;

        /// <summary>
        /// True: particles age with real time (Actor.RealdT). False: with the game's scaled time
        /// (Actor.dT), so they slow down with the game.
        /// </summary>
        public bool RealTime;
    }
}
