/*
 * Owns every bullet in a fixed static pool of 1024 Bullet slots and drives their update, drawing
 * and mutual collision. SpawnBullet fills slots in ring order. Update advances each active slot in
 * place, then turns the nearest-miss distance into a strength for the first player's pad. Draw
 * renders active bullets as camera-facing billboards. LoadGraphicsContent and Initialize must both
 * run before Draw, since they provide the textures, quad and effect.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XRoad
{
    public class BulletManager
    {
        /// <summary>
        /// Index of the next slot to fill; it wraps to 0 after 1023, so the 1025th spawn reuses
        /// slot 0 whether or not that bullet is still active.
        /// </summary>
        private static int NextItemIndex = 0;
        private const int MaxItemCount = 1024;
        private static Bullet[] Items = new Bullet[MaxItemCount];

        public BulletManager(XRoadGame game)
        {
            this.Game = game;
        }

        private VertexPositionColorTexture[] Vertices;
        private VertexBuffer vertexBuffer;
        private BasicEffect basicEffect;
        private VertexDeclaration basicEffectVertexDeclaration;
        private Texture2D tex;
        private Texture2D texBig;
        private XRoadGame Game;

        public void LoadGraphicsContent()
        {
            this.tex = Game.ContentManager.Load<Texture2D>("Content/Textures/laserbullet");
            this.texBig = Game.ContentManager.Load<Texture2D>("Content/Textures/BigBul");
        }

        public void Initialize()
        {
            this.InitializeMesh();
            this.InitializeEffect();
        }

        /// <summary>
        /// Builds a 2 by 2 quad in the XY plane facing Z, in triangle-strip order, so the billboard
        /// rotation in Draw turns it toward the camera.
        /// </summary>
        private void InitializeMesh()
        {
            Vertices = new VertexPositionColorTexture[4];

            Vector3 LeftBotPos = new Vector3(-1, 1, 0);
            Vector3 RightBotPos = new Vector3(1, 1, 0);

            Vector3 LeftTopPos = new Vector3(-1, -1, 0);
            Vector3 RightTopPos = new Vector3(1, -1, 0);

            Vector2 LeftBotTex = new Vector2(0, 0);
            Vector2 RightBotTex = new Vector2(1, 0);

            Vector2 LeftTopTex = new Vector2(0, 1);
            Vector2 RightTopTex = new Vector2(1, 1);

            this.Vertices[0] = new VertexPositionColorTexture(LeftBotPos, Color.White, RightBotTex);
            this.Vertices[1] = new VertexPositionColorTexture(LeftTopPos, Color.White, RightTopTex);
            this.Vertices[2] = new VertexPositionColorTexture(RightBotPos, Color.White, LeftBotTex);
            this.Vertices[3] = new VertexPositionColorTexture(RightTopPos, Color.White, LeftTopTex);

            this.vertexBuffer = new VertexBuffer(XRoadGame.Device, VertexPositionColorTexture.SizeInBytes * this.Vertices.Length, ResourceUsage.None, ResourceManagementMode.Manual);
            this.vertexBuffer.SetData<VertexPositionColorTexture>(this.Vertices);
        }

        private void InitializeEffect()
        {
            this.basicEffectVertexDeclaration = new VertexDeclaration(XRoadGame.Device, VertexPositionColorTexture.VertexElements);

            this.basicEffect = new BasicEffect(XRoadGame.Device, null);
            this.basicEffect.Alpha = 1.0f;
            this.basicEffect.TextureEnabled = true;
        }

        public void Draw(GameTime gameTime)
        {
            XRoadGame.Device.RenderState.DepthBufferWriteEnable = false;
            XRoadGame.Device.RenderState.AlphaBlendEnable = true;
            XRoadGame.Device.RenderState.AlphaBlendOperation = BlendFunction.Add;
            XRoadGame.Device.RenderState.SourceBlend = Blend.SourceAlpha;
            XRoadGame.Device.RenderState.DestinationBlend = Blend.One;
            XRoadGame.Device.RenderState.CullMode = CullMode.None;
            XRoadGame.Device.VertexDeclaration = this.basicEffectVertexDeclaration;
            XRoadGame.Device.Vertices[0].SetSource(this.vertexBuffer, 0, VertexPositionColorTexture.SizeInBytes);
            this.basicEffect.View = Actor.Camera.View;
            this.basicEffect.Projection = Actor.Camera.Projection;
            this.basicEffect.Begin();
            this.basicEffect.CurrentTechnique.Passes[0].Begin();

            // Built at the origin, this is a pure rotation; each bullet's location is written into
            // the translation afterwards, so one matrix serves all bullets.
            Matrix BillBoardRotation = Matrix.CreateBillboard(Vector3.Zero, Actor.Camera.Location, Actor.Camera.View.Up, Actor.Camera.View.Forward);

            Random rand = new Random();

            foreach (Bullet B in Items)
            {
                if (B.Active == true)
                {
                    Matrix WorldMat;

                    if (B.Deflected)
                    {
                        XRoadGame.Device.Textures[0] = texBig;
                        // NextDouble() - 1 lies in [-1, 0), so deflected bullets flicker between
                        // 0.9 and 1 of their size and normal ones between 0.7 and 1. A deflected
                        // bullet at efficiency 1 draws at up to 10 × 0.3 = 3 units.
                        WorldMat = Matrix.CreateScale(B.Scale * 0.3f * (1f + 0.1f * ((float)rand.NextDouble() - 1f))) * BillBoardRotation;
                    }
                    else
                    {
                        XRoadGame.Device.Textures[0] = tex;
                        WorldMat = Matrix.CreateScale(0.3f * (1f + 0.3f * ((float)rand.NextDouble() - 1f))) * BillBoardRotation;
                    }

                    WorldMat.Translation = B.Location;

                    this.basicEffect.World = WorldMat;
                    this.basicEffect.CommitChanges();

                    XRoadGame.Device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
                }
            }

            this.basicEffect.CurrentTechnique.Passes[0].End();
            this.basicEffect.End();
            XRoadGame.Device.RenderState.DepthBufferWriteEnable = true;
            XRoadGame.Device.RenderState.DepthBufferEnable = true;
        }

        public void SpawnBullet(Vector3 Location, Vector3 Velocity, Actor ShootInstigator, float DeflectionSpeedFactor)
        {
            XRoadGame.SoundManager.PlayOneShot("canon");
            // Initialize resets Active, Deflected and efficiency, so a reused slot starts without
            // the previous bullet's deflection state.
            Items[NextItemIndex].Initialize(Location, Velocity, ShootInstigator, DeflectionSpeedFactor);

            NextItemIndex = (NextItemIndex + 1) % MaxItemCount;
        }

        /// <summary>
        /// Static, so it works on the shared pool without an instance; it only deactivates slots
        /// and leaves NextItemIndex unchanged.
        /// </summary>
        public static void Clear()
        {
            for (int i = 0; i < Items.Length; ++i)
            {
                Items[i].Active = false;
            }
        }

        public void Update(GameTime gameTime)
        {
            // Must be reset before the loop, since each undeflected bullet only ever lowers this
            // value.
            Bullet.MinDistance = 1000f;

            for (int i = 0; i < Items.Length; ++i)
            {
                if (Items[i].Active)
                {
                    // Called through the array element, so the struct's changes are written back
                    // to the pool.
                    Items[i].Update();
                }
            }

            if (Bullet.MinDistance < 1.5f)
            {
                // Strength grows linearly from 0 at distance 1.5 to 1 at contact; for example, a
                // nearest bullet at 0.75 gives 0.5. Only the first pad receives it.
                float strength = (1.5f - Bullet.MinDistance) / 1.5f;
                InputManager.PlayerPads[0].MainCharacterLocks(strength);
            }
        }

        /// <summary>
        /// Deactivates each active, undeflected bullet closer than the sum of both bullets' Scale
        /// times 0.3. A deflected bullet at efficiency 1 (Scale 10) against a normal one (Scale 1)
        /// clears anything within 3.3. The tested bullet arrives as a copy and, being deflected, is
        /// never cleared by its own pass.
        /// </summary>
        public void DestroyCollidingBullets(Bullet TestedBullet)
        {
            for (int i = 0; i < Items.Length; ++i)
            {
                if (Items[i].Active && !Items[i].Deflected && Vector3.Distance(Items[i].Location, TestedBullet.Location) < (TestedBullet.Scale + Items[i].Scale) * 0.3f)
                {
                    Items[i].Active = false;
                }
            }
        }
    }
}
