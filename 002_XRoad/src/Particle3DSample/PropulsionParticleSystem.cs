/*
 * Emits a trail of particles at a bone of an attached actor. While attached, each Update adds one
 * particle with no velocity and then runs the base particle update. Until AttachTo is called,
 * Update only advances the particles that already exist. The fixed settings give every particle
 * the same 0.32 size, no gravity, and a random color between white and black.
 */
namespace Particle3DSample
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using XRoad;

    public class PropulsionParticleSystem : ParticleSystem
    {
        private Actor AttachmentBase;
        private Vector3 LastBaseLocation = Vector3.Zero;
        /// <summary>
        /// Smoothed speed of the attached actor: on each Update it eases 5% toward the latest
        /// distance moved divided by RealdT.
        /// </summary>
        private float speed;

        public PropulsionParticleSystem(Microsoft.Xna.Framework.Game game, ContentManager content)
            : base(game, content)
        {
        }

        public void AttachTo(Actor _Base)
        {
            AttachmentBase = _Base;
        }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "Content/Textures/prop";
            settings.MaxParticles = 8192;
            settings.Duration = TimeSpan.FromSeconds(0.75);
            settings.MinHorizontalVelocity = 0f;
            settings.MaxHorizontalVelocity = 0f;
            settings.MinVerticalVelocity = 0f;
            settings.MaxVerticalVelocity = 0f;
            settings.Gravity = new Vector3(0f, 0f, 0f) * 1f;
            settings.EndVelocity = 0.075f;
            settings.MinRotateSpeed = 0f;
            settings.MaxRotateSpeed = 0f;
            settings.MinStartSize = 0.32f;
            settings.MaxStartSize = 0.32f;
            settings.MinEndSize = 0.32f;
            settings.MaxEndSize = 0.32f;
            settings.SourceBlend = Blend.One;
            // One with InverseSourceColor adds the source and scales the destination by one minus
            // the source, a screen-style blend that can only brighten.
            settings.DestinationBlend = Blend.InverseSourceColor;
            settings.MinColor = new Color(0xff, 0xff, 0xff);
            settings.MaxColor = new Color(0, 0, 0);
        }

        public override void Update(GameTime gameTime)
        {
            if (AttachmentBase != null)
            {
                speed = MathHelper.Lerp(speed, (LastBaseLocation - AttachmentBase.Location).Length() / XRoad.Actor.RealdT, 0.05f);
                // Stored after the speed step, so the next call measures movement over a single
                // frame.
                LastBaseLocation = AttachmentBase.Location;
                Matrix tmp = Matrix.CreateScale(0.075f + 0.025f * (float)Math.Cos(7 * XRoad.Actor.RealTimeSeconds), -0.05f * (1 + speed + 0.05f * (float)Math.Cos((1 + 1 * XRoad.Actor.RealTimeSeconds))), 0.075f + 0.025f * (float)Math.Cos(2 + 11 * XRoad.Actor.RealTimeSeconds))
                    * AttachmentBase.Bones[2] * AttachmentBase.World;
                // The particle starts at the translation of the combined bone and world matrix,
                // pushed 0.13 units along the actor's normalized forward axis.
                AddParticle(tmp.Translation + Vector3.Normalize(AttachmentBase.Rotation.Forward) * 0.13f, Vector3.Zero);
            }
            base.Update(gameTime);
        }
    }
}
