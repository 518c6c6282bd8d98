using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using XRoad;

namespace Particle3DSample
{
    /// <summary>
    /// Base of the particle systems. The particles live in a ring of settings.MaxParticles
    /// vertices: a new one goes behind the youngest, and they retire from the front, oldest first.
    /// The system keeps its own clock; a vertex holds the clock at its emission (Time), and the
    /// effect works out the rest from the age, CurrentTime - Time, and the settings: motion under
    /// Gravity slowing to EndVelocity, and from the vertex's random bytes, R the ageing rate
    /// (DurationRandomness), G the start and end sizes, B the rotation speed, A the colour
    /// between MinColor and MaxColor.
    /// </summary>
    public abstract class ParticleSystem : DrawableGameComponent
    {
        private static Random random = new Random();

        private ParticleSettings settings = new ParticleSettings();
        private ContentManager content;
        private Effect particleEffect;
        private Texture2D texture;
        private VertexDeclaration vertexDeclaration;
        private VertexBuffer vertexBuffer;

        private ParticleVertex[] particles;
        // The oldest live particle, and how many live from it on, wrapping round the ring.
        private int firstLiveParticle;
        private int liveParticleCount;
        // Set when particles were added since the vertex buffer was last filled.
        private bool verticesChanged;
        // Seconds, real or game time as the settings say.
        private float currentTime;

        protected ParticleSystem(Game game, ContentManager content)
            : base(game)
        {
            this.content = content;
        }

        protected abstract void InitializeSettings(ParticleSettings settings);

        internal int LiveParticleCount
        {
            get { return liveParticleCount; }
        }

        public override void Initialize()
        {
            InitializeSettings(settings);
            particles = new ParticleVertex[settings.MaxParticles];
            base.Initialize();
        }

        protected override void LoadGraphicsContent(bool loadAllContent)
        {
            if (loadAllContent)
            {
                particleEffect = content.Load<Effect>("Content/Shaders/ParticleEffect");
                texture = content.Load<Texture2D>(settings.TextureName);
            }

            // A dynamic buffer is managed by hand: it goes with the device and is made again
            // here, then filled with the particles still alive.
            vertexDeclaration = new VertexDeclaration(GraphicsDevice, ParticleVertex.VertexElements);
            vertexBuffer = new VertexBuffer(GraphicsDevice, ParticleVertex.SizeInBytes * particles.Length,
                ResourceUsage.Dynamic | ResourceUsage.WriteOnly | ResourceUsage.Points, ResourceManagementMode.Manual);
            verticesChanged = true;
        }

        /// <summary>
        /// Emits a particle at position. It moves with EmitterVelocitySensitivity times velocity,
        /// plus a random horizontal speed in a random direction and a random vertical speed.
        /// When the ring is full the particle is dropped.
        /// </summary>
        public void AddParticle(Vector3 position, Vector3 velocity)
        {
            if (liveParticleCount == particles.Length)
            {
                return;
            }

            velocity *= settings.EmitterVelocitySensitivity;

            float horizontalVelocity = MathHelper.Lerp(settings.MinHorizontalVelocity, settings.MaxHorizontalVelocity, (float)random.NextDouble());
            double horizontalAngle = random.NextDouble() * MathHelper.TwoPi;
            velocity.X += horizontalVelocity * (float)Math.Cos(horizontalAngle);
            velocity.Z += horizontalVelocity * (float)Math.Sin(horizontalAngle);
            velocity.Y += MathHelper.Lerp(settings.MinVerticalVelocity, settings.MaxVerticalVelocity, (float)random.NextDouble());

            int slot = (firstLiveParticle + liveParticleCount) % particles.Length;
            particles[slot].Position = position;
            particles[slot].Velocity = velocity;
            particles[slot].Random = new Color((byte)random.Next(256), (byte)random.Next(256), (byte)random.Next(256), (byte)random.Next(256));
            particles[slot].Time = currentTime;

            liveParticleCount++;
            verticesChanged = true;
        }

        /// <summary>
        /// Advances the clock and retires, from the oldest on, the particles whose life is over.
        /// A particle that ends before an older one retires after it.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            currentTime += settings.RealTime ? Actor.RealdT : Actor.dT;

            float duration = (float)settings.Duration.TotalSeconds;
            while (liveParticleCount > 0)
            {
                ParticleVertex oldest = particles[firstLiveParticle];
                float ageingRate = 1 + settings.DurationRandomness * oldest.Random.R / 255f;
                if ((currentTime - oldest.Time) * ageingRate < duration)
                {
                    break;
                }
                firstLiveParticle = (firstLiveParticle + 1) % particles.Length;
                liveParticleCount--;
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (liveParticleCount > 0)
            {
                GraphicsDevice device = GraphicsDevice;

                if (verticesChanged)
                {
                    vertexBuffer.SetData<ParticleVertex>(particles);
                    verticesChanged = false;
                }

                EffectParameterCollection parameters = particleEffect.Parameters;
                parameters["View"].SetValue(Actor.Camera.View);
                parameters["Projection"].SetValue(Actor.Camera.Projection);
                parameters["ViewportHeight"].SetValue((float)device.Viewport.Height);
                parameters["CurrentTime"].SetValue(currentTime);
                parameters["Duration"].SetValue((float)settings.Duration.TotalSeconds);
                parameters["DurationRandomness"].SetValue(settings.DurationRandomness);
                parameters["Gravity"].SetValue(settings.Gravity);
                parameters["EndVelocity"].SetValue(settings.EndVelocity);
                parameters["MinColor"].SetValue(settings.MinColor.ToVector4());
                parameters["MaxColor"].SetValue(settings.MaxColor.ToVector4());
                parameters["RotateSpeed"].SetValue(new Vector2(settings.MinRotateSpeed, settings.MaxRotateSpeed));
                parameters["StartSize"].SetValue(new Vector2(settings.MinStartSize, settings.MaxStartSize));
                parameters["EndSize"].SetValue(new Vector2(settings.MinEndSize, settings.MaxEndSize));
                parameters["Texture"].SetValue(texture);

                // Blended over the scene without writing depth, so particles never hide each
                // other by the order they are drawn in.
                device.RenderState.PointSpriteEnable = true;
                device.RenderState.PointSizeMax = 256;
                device.RenderState.AlphaBlendEnable = true;
                device.RenderState.AlphaBlendOperation = BlendFunction.Add;
                device.RenderState.SourceBlend = settings.SourceBlend;
                device.RenderState.DestinationBlend = settings.DestinationBlend;
                device.RenderState.DepthBufferEnable = true;
                device.RenderState.DepthBufferWriteEnable = false;

                device.VertexDeclaration = vertexDeclaration;
                device.Vertices[0].SetSource(vertexBuffer, 0, ParticleVertex.SizeInBytes);

                // The live particles run from firstLiveParticle to the end of the ring, then on
                // from its start when they wrap.
                int countToEnd = Math.Min(liveParticleCount, particles.Length - firstLiveParticle);

                particleEffect.Begin();
                foreach (EffectPass pass in particleEffect.CurrentTechnique.Passes)
                {
                    pass.Begin();
                    device.DrawPrimitives(PrimitiveType.PointList, firstLiveParticle, countToEnd);
                    if (countToEnd < liveParticleCount)
                    {
                        device.DrawPrimitives(PrimitiveType.PointList, 0, liveParticleCount - countToEnd);
                    }
                    pass.End();
                }
                particleEffect.End();

                device.RenderState.PointSpriteEnable = false;
                device.RenderState.DepthBufferWriteEnable = true;
            }

            base.Draw(gameTime);
        }
    }
}
