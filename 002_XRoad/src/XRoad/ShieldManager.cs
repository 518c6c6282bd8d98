/*
 * Keeps a fixed pool of 64 shields, drawn as camera-facing textured quads above their owning
 * enemies. Initialize must run first to load the texture and build the quad and effect.
 * SpawnShield hands out slots round-robin and returns the index that later Desactivate or
 * Reactivate calls use. Update lets active shields switch themselves off, and RenderShields draws
 * every active slot in a single effect pass.
 */
namespace XRoad
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    class ShieldManager : DisplayManager
    {
        const int MaxItemCount = 64;
        /// <summary>
        /// Next slot to hand out; after 64 spawns it wraps to 0 and reuses the oldest slot, whether
        /// that shield is active or not.
        /// </summary>
        static int NextItemIndex = 0;
        static Shield[] Items = new Shield[ShieldManager.MaxItemCount];

        static VertexPositionColorTexture[] Vertices;
        static VertexBuffer vertexBuffer;
        static BasicEffect basicEffect;
        static VertexDeclaration basicEffectVertexDeclaration;

        static Texture2D tex = null;

        public static void Initialize()
        {
            tex = TextureManager.GetTexture(TextureManager.TextureID.Shield);
            InitializeMesh();
            InitializeEffect();
        }

        static void InitializeMesh()
        {
            // Four vertices in triangle-strip order (top-left, bottom-left, top-right,
            // bottom-right) form two triangles. Texture U is mirrored, with the left corners
            // taking U = 1.
            Vertices = new VertexPositionColorTexture[4];

            Vector3 topLeft = new Vector3(-1.0f, 1.0f, 0.0f);
            Vector3 topRight = new Vector3(1.0f, 1.0f, 0.0f);
            Vector3 bottomLeft = new Vector3(-1.0f, -1.0f, 0.0f);
            Vector3 bottomRight = new Vector3(1.0f, -1.0f, 0.0f);

            Vector2 textureTopLeft = new Vector2(0.0f, 0.0f);
            Vector2 textureTopRight = new Vector2(1.0f, 0.0f);
            Vector2 textureBottomLeft = new Vector2(0.0f, 1.0f);
            Vector2 textureBottomRight = new Vector2(1.0f, 1.0f);

            Vertices[0] = new VertexPositionColorTexture(topLeft, Color.White, textureTopRight);
            Vertices[1] = new VertexPositionColorTexture(bottomLeft, Color.White, textureBottomRight);
            
            Vertices[2] = new VertexPositionColorTexture(topRight, Color.White, textureTopLeft);
            Vertices[3] = new VertexPositionColorTexture(bottomRight, Color.White, textureBottomLeft);
            
            vertexBuffer = new VertexBuffer(gfxDev, VertexPositionColorTexture.SizeInBytes * Vertices.Length, ResourceUsage.None, ResourceManagementMode.Automatic);
            vertexBuffer.SetData<VertexPositionColorTexture>(Vertices);
        }

        static void InitializeEffect()
        {
            basicEffectVertexDeclaration = new VertexDeclaration(gfxDev, VertexPositionColorTexture.VertexElements);
            basicEffect = new BasicEffect(gfxDev, null);
            basicEffect.Alpha = 1.0f;
            basicEffect.TextureEnabled = true;
        }

        public static void RenderShields()
        {
            // Depth test and writes are off, so shields overlay the scene. The blend adds the
            // texture to the scene after scaling the scene by one minus the texture colour.
            // Culling is off so both faces show; alpha blending and cull mode stay as set here
            // after the method returns.
            gfxDev.RenderState.DepthBufferEnable = false;
            gfxDev.RenderState.DepthBufferWriteEnable = false;
            gfxDev.RenderState.AlphaBlendEnable = true;
            gfxDev.RenderState.AlphaBlendOperation = BlendFunction.Add;
            gfxDev.RenderState.SourceBlend = Blend.One;
            gfxDev.RenderState.DestinationBlend = Blend.InverseSourceColor;
            gfxDev.RenderState.CullMode = CullMode.None;

            gfxDev.VertexDeclaration = basicEffectVertexDeclaration;
            gfxDev.Vertices[0].SetSource(vertexBuffer, 0, VertexPositionColorTexture.SizeInBytes);

            basicEffect.View = Camera.View;
            basicEffect.Projection = Camera.Projection;
            basicEffect.Begin();
            basicEffect.CurrentTechnique.Passes[0].Begin();

            // One billboard rotation, built for a quad at the origin, is shared by all shields.
            // Each shield only replaces the translation, which puts the quad 1.3 above its parent
            // at scale 1.3.
            Matrix billboardMatrix = Matrix.CreateBillboard(Vector3.Zero, Camera.Location, Camera.View.Up, Camera.View.Forward);
            Matrix scaleMatrix = Matrix.CreateScale(1.3f);

            // Goes through all 64 slots and draws only the active ones, each as a two-triangle
            // strip.
            foreach (Shield shield in Items)
            {
                if (shield.Active)
                {
                    gfxDev.Textures[0] = tex;
                    Matrix m = scaleMatrix * billboardMatrix;
                    m.Translation = shield.Parent.Location + Vector3.Up * 1.3f;
                    basicEffect.World = m;
                    basicEffect.DiffuseColor = new Vector3(1.0f, 1.0f, 0.5f);
                    basicEffect.CommitChanges();
                    gfxDev.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
                }

            }

            basicEffect.CurrentTechnique.Passes[0].End();
            basicEffect.End();

            gfxDev.RenderState.DepthBufferWriteEnable = true;
            gfxDev.RenderState.DepthBufferEnable = true;
        }

        public static int SpawnShield(Hostile Owner)
        {
            int NextIndex = NextItemIndex;
            // Initialize runs on the array element itself, so the stored slot is reset to Alpha 1
            // and Active.
            Items[NextItemIndex].Initialize(Owner);
            NextItemIndex = (NextItemIndex + 1) % MaxItemCount;
            return NextIndex;
        }

        public static void DesactivateShield(int shieldIndex)
        {
            Items[shieldIndex].Active = false;
        }

        public static void ReactivateShield(int shieldIndex)
        {
            Items[shieldIndex].Active = true;
        }

        public static void Clear()
        {
            for (int i = 0; i < Items.Length; i++)
            {
                Items[i].Active = false;
            }
        }

        public static void Update(float dT)
        {
            // Only active shields update; Shield.Update switches a shield off once its Alpha is no
            // longer above zero.
            for (int i = 0; i < Items.Length; i++)
            {
                if (Items[i].Active)
                {
                    Items[i].Update(dT);
                }
            }

        }
    }
}
