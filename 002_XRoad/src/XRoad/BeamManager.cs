/*
 * Draws straight energy beams as textured quads that turn about their own axis to face the camera.
 * Callers queue beams with AddBeamFromTo or AddBeamFromDelta into one static list, RenderBeams
 * draws every queued beam with the loaded shader, and Update empties the list. Beams therefore
 * last a single frame and must be queued again each frame between Update and RenderBeams.
 * Initialize must run first, because it loads the texture, builds the shared vertex buffer and
 * loads the effect.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace XRoad
{
    class BeamManager : DisplayManager
    {
        private class Beam
        {
            public Vector3 StartLocation;
            public Vector3 EndLocation;
            public Color Color;
            public bool ToBeDestroyed;

            public Beam(Vector3 StartLocation, Vector3 EndLocation, Color Color)
            {
                this.StartLocation = StartLocation;
                this.EndLocation = EndLocation;
                this.ToBeDestroyed = false;
                this.Color = Color;
            }

            public void Update(float dT)
            {
            }
        }

        static Texture2D tex = null;
        static VertexPositionColorTexture[] Vertices;
        static VertexBuffer vertexBuffer;
        static Effect effect;
        static VertexDeclaration basicEffectVertexDeclaration;
        static LinkedList<Beam> Beams = new LinkedList<Beam>();

        public static void Initialize()
        {
            tex = TextureManager.GetTexture(TextureManager.TextureID.Perlin);

            InitializeMesh();
            InitializeEffect();
        }

        /// <summary>
        /// Builds one quad in the XZ plane, with x and z from -1 to 1, facing +Y. Vertices are in
        /// triangle-strip order (left-bottom, left-top, right-bottom, right-top), and texture U
        /// runs along z, so the texture spans the beam's length once RenderBeams stretches z along
        /// the beam.
        /// </summary>
        static void InitializeMesh()
        {
            Vertices = new VertexPositionColorTexture[4];

            Vector3 LeftBotPos = new Vector3(-1, 0, 1);
            Vector3 RightBotPos = new Vector3(1, 0, 1);

            Vector3 LeftTopPos = new Vector3(-1, 0, -1);
            Vector3 RightTopPos = new Vector3(1, 0, -1);

            Vector2 LeftBotTex = new Vector2(0, 0);
            Vector2 RightBotTex = new Vector2(1, 0);

            Vector2 LeftTopTex = new Vector2(0, 1);
            Vector2 RightTopTex = new Vector2(1, 1);

            Vertices[0] = new VertexPositionColorTexture(LeftBotPos, Color.White, LeftBotTex);
            Vertices[1] = new VertexPositionColorTexture(LeftTopPos, Color.White, RightBotTex);
            Vertices[2] = new VertexPositionColorTexture(RightBotPos, Color.White, LeftTopTex);
            Vertices[3] = new VertexPositionColorTexture(RightTopPos, Color.White, RightTopTex);

            BeamManager.vertexBuffer = new VertexBuffer(BeamManager.gfxDev, VertexPositionColorTexture.SizeInBytes * Vertices.Length, ResourceUsage.None, ResourceManagementMode.Manual);
            BeamManager.vertexBuffer.SetData<VertexPositionColorTexture>(Vertices);
        }

        static void InitializeEffect()
        {
            BeamManager.basicEffectVertexDeclaration = new VertexDeclaration(BeamManager.gfxDev, VertexPositionColorTexture.VertexElements);
            BeamManager.effect = Actor.Game.ContentManager.Load<Effect>("Content/Shaders/test");
        }

        public static void RenderBeams()
        {
            // Depth testing and writing are off, so beams draw over everything and do not hide one
            // another; with SourceAlpha/One blending they add light, which makes their draw order
            // irrelevant.
            BeamManager.gfxDev.RenderState.DepthBufferEnable = false;
            BeamManager.gfxDev.RenderState.DepthBufferWriteEnable = false;

            BeamManager.gfxDev.RenderState.AlphaBlendEnable = true;
            BeamManager.gfxDev.RenderState.AlphaBlendOperation = BlendFunction.Add;
            BeamManager.gfxDev.RenderState.SourceBlend = Blend.SourceAlpha;
            BeamManager.gfxDev.RenderState.DestinationBlend = Blend.One;
            BeamManager.gfxDev.RenderState.SlopeScaleDepthBias = 0.1f;
            BeamManager.gfxDev.RenderState.CullMode = CullMode.None;
            BeamManager.gfxDev.VertexDeclaration = basicEffectVertexDeclaration;
            BeamManager.gfxDev.Vertices[0].SetSource(vertexBuffer, 0, VertexPositionColorTexture.SizeInBytes);

            BeamManager.effect.Begin();
            BeamManager.effect.CurrentTechnique.Passes[0].Begin();
            BeamManager.gfxDev.Textures[0] = tex;

            foreach (Beam B in Beams)
            {
                // Color components run from 0 to 1, so adding one passes the shader values from 1
                // to 2; for example, red becomes (2, 1, 1, 2).
                BeamManager.effect.Parameters["color"].SetValue(B.Color.ToVector4()+Vector4.One);
                Vector3 BeamCenter = (B.StartLocation + B.EndLocation) * 0.5f;
                Matrix m = Matrix.Identity;
                // Builds an orthonormal basis: Forward along the beam, Up pointed from the beam's
                // midpoint toward the camera, then Left and a corrected Up from cross products, so
                // the quad's +Y face turns to the camera while staying aligned with the beam.
                m.Forward = Vector3.Normalize(B.EndLocation - B.StartLocation);
                m.Up = Vector3.Normalize(Camera.Location - BeamCenter);
                m.Left = Vector3.Normalize(Vector3.Cross(m.Up, m.Forward));
                m.Up = Vector3.Normalize(Vector3.Cross(m.Forward, m.Left));
                // Scaling Forward by half the beam length stretches the quad's z range of -1..1
                // over the full beam; a beam from (0,0,0) to (4,0,0) has its center at (2,0,0) and
                // a half length of 2, so it covers x from 0 to 4. Left stays unit length, so every
                // beam is 2 units wide.
                m.Forward = m.Forward * ((B.EndLocation-B.StartLocation).Length() * 0.5f);
                BeamManager.effect.Parameters["worldViewProjection"].SetValue(m * Matrix.CreateTranslation(BeamCenter) * BeamManager.Camera.View * Camera.Projection);
                BeamManager.effect.Parameters["time"].SetValue(Actor.TimeSeconds);
                BeamManager.effect.Parameters["speed"].SetValue(100);
                BeamManager.effect.CommitChanges();
                BeamManager.gfxDev.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
            }

            BeamManager.effect.CurrentTechnique.Passes[0].End();
            BeamManager.effect.End();

            BeamManager.gfxDev.RenderState.DepthBufferWriteEnable = true;
            BeamManager.gfxDev.RenderState.DepthBufferEnable = true;
            BeamManager.gfxDev.RenderState.SlopeScaleDepthBias = 0.0f;
        }

        public static void AddBeamFromTo(Vector3 StartLocation, Vector3 EndLocation, Color Color)
        {
            Beams.AddLast(new Beam(StartLocation, EndLocation, Color));
        }

        public static void AddBeamFromDelta(Vector3 StartLocation, Vector3 Delta, Color Color)
        {
            Beams.AddLast(new Beam(StartLocation, StartLocation + Delta, Color));
        }

        public static void Update(float dT)
        {
            Beams.Clear();
        }
    }
}
