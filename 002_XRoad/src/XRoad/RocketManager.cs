/*
 * Keeps a fixed pool of rockets in a static ring buffer and, for each active one, moves it, trails
 * smoke, lets a main character be hit or kick it back, and once kicked lets it strike hostiles. It
 * also draws every active rocket with one shared model. Initialize must run before RenderRockets
 * because it loads the model and its bone transforms. SpawnRocket reuses slots in order, so when
 * all 64 are in use a new spawn replaces the oldest slot even if it is still flying. Update and
 * RenderRockets walk the whole array and act only on Active entries.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Particle3DSample;
using GameData;

namespace XRoad
{
    class RocketManager : DisplayManager
    {
        /// <summary>
        /// A value type held in the Items array; Update is called through the array element so its
        /// changes stick to the stored slot.
        /// </summary>
        private struct Rocket
        {
            public Vector3 Location;
            public Vector3 Velocity;
            public bool Deflected;
            public MainCharacter Instigator;
            public bool Active;
            /// <summary>
            /// Time not yet turned into smoke puffs, carried between updates.
            /// </summary>
            private float TimeForParticles;
            private const float ParticlePeriod = 0.016f;

            public void Initialize(Vector3 Location, Vector3 Velocity)
            {
                this.Deflected = false;
                this.Location = Location;
                this.Velocity = Velocity;
                this.Active = true;
            }
            public void Update(float dT)
            {
                TimeForParticles += dT;
                // Emits one puff per 0.016 s of elapsed time: with dT 0.05 it emits three puffs
                // and keeps 0.002 for the next update. Puffs appear 0.4 units behind the rocket
                // along its heading.
                while (TimeForParticles > ParticlePeriod)
                {
                    XRoadGame.RocketSmokeParticleSystem.AddParticle
                        (this.Location - Vector3.Normalize(Velocity) * 0.4f, Velocity);
                    TimeForParticles -= ParticlePeriod;
                }
                this.Location += this.Velocity * dT;
                // Leaving the area of X within 13 and Z within 9.5 frees the slot; height is not
                // checked.
                if(this.Location.X > 13f || this.Location.X < -13f || this.Location.Z > 9.5f || this.Location.Z < -9.5f)
                {
                    this.Active = false;
                }
                else
                {
                    if (!this.Deflected)
                    {
                        foreach (MainCharacter a in Actor.MainChars)
                        {
                            if (a != null)
                            {
                                // Distance is measured from a point 0.25 units behind the rocket
                                // along its heading, on the horizontal plane only, since Y is
                                // zeroed.
                                Vector3 PrecRocketLocation = this.Location - Vector3.Normalize(this.Velocity) * 0.25f;
                                Vector3 V = PrecRocketLocation - a.Location;
                                V.Y = 0;
                                float Dist = V.Length();
                                if (Dist < GameDesignConstants.MaximalDistanceToDeflect)
                                {
                                    // Closer than 0.15 counts as a direct hit: the character takes
                                    // damage, the rocket is freed and no other character is
                                    // checked.
                                    if (Dist < 0.15f)
                                    {
                                        a.TestDamages();
                                        this.Active = false;
                                        return;
                                    }
                                    else if (a.IsDeflectingRocket(this.Location) == MainCharacter.DEFLECT.TapKick)
                                    {
                                        float Norm = this.Velocity.Length();
                                        float SpeedControl;
                                        // SpeedControl is 1 up to 0.5 units away and falls
                                        // linearly to 0 at 1.5. For Dist 1.0 it is 1 - 0.5/1.0 =
                                        // 0.5, so the new speed is Lerp(2, 5, 0.5) = 3.5 times the
                                        // old one.
                                        if (Dist < GameDesignConstants.SaturationDistanceToDeflect)
                                        {
                                            SpeedControl = 1;
                                        }
                                        else
                                        {
                                            SpeedControl = 1 - (Dist - GameDesignConstants.SaturationDistanceToDeflect) / (GameDesignConstants.MaximalDistanceToDeflect - GameDesignConstants.SaturationDistanceToDeflect);
                                        }
                                        // The new heading is the character's forward vector
                                        // flattened onto the ground plane, normalized again so
                                        // that removing Y does not shrink the speed.
                                        Vector3 ProjReverseMainChar = Vector3.Normalize(a.Forward);
                                        ProjReverseMainChar.Y = 0;
                                        ProjReverseMainChar.Normalize();
                                        this.Velocity = ProjReverseMainChar * Norm * MathHelper.Lerp(2, 5, SpeedControl);
                                        XRoadGame.SoundManager.PlayOneShot("deflect");
                                        this.Deflected = true;
                                        this.Instigator = a;
                                        // Returning here means a rocket is not tested against
                                        // hostiles in the same update that deflected it.
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    if (this.Deflected)
                    {
                        // Every Hostile is tested; a true TestHit frees the slot, but the loop
                        // goes on, so several hostiles can be tested in the same step.
                        foreach (Actor a in Actor.AllActors)
                        {
                            Hostile h = a as Hostile;
                            if (h != null)
                                if (h.TestHit(this.Location, 1, ProjectileType.FriendlyBullet, 50f, this.Instigator))
                                    this.Active = false;
                        }
                    }
                }
            }
        }


        const int MaxItemCount = 64;

        /// <summary>
        /// All 64 slots start with Active false, so nothing updates or draws until SpawnRocket
        /// fills a slot.
        /// </summary>
        static Rocket[] Items = new Rocket[MaxItemCount];

        /// <summary>
        /// Slot the next spawn overwrites; it wraps from 63 back to 0.
        /// </summary>
        static int NextItemIndex = 0;

        private static Model RocketModel;
        /// <summary>
        /// Absolute bone transforms of the rocket model, indexed by bone index, filled once in
        /// Initialize.
        /// </summary>
        static Matrix[] transforms;

        public static void Initialize()
        {
            RocketModel = ModelManager.GetModel(ModelManager.ModelID.Rocket);
            transforms = new Matrix[RocketModel.Bones.Count];
            RocketModel.CopyAbsoluteBoneTransformsTo(transforms);
        }
        public static void SpawnRocket(Vector3 Location, Vector3 Velocity)
        {
            Items[NextItemIndex].Initialize(Location, Velocity);
            NextItemIndex = (NextItemIndex + 1) % MaxItemCount;
        }
        /// <summary>
        /// Only the Active flags are cleared; positions and velocities remain until a slot is
        /// spawned again.
        /// </summary>
        public static void Clear()
        {
            for (int i = 0; i < Items.Length; i++)
            {
                Items[i].Active = false;
            }
        }
        public static void Update(float dT)
        {
            for (int i = 0; i < Items.Length; i++)
            {
                if (Items[i].Active) Items[i].Update(dT);
            }
        }
        public static void RenderRockets()
        {
            gfxDev.RenderState.AlphaBlendEnable = false;
            gfxDev.RenderState.AlphaBlendOperation = BlendFunction.Add;
            gfxDev.RenderState.SourceBlend = Blend.SourceAlpha;
            gfxDev.RenderState.DestinationBlend = Blend.One;
            gfxDev.RenderState.CullMode =  CullMode.CullCounterClockwiseFace;
            // The rocket mesh is drawn at 0.015 of its modelled size.
            Matrix Scale = Matrix.CreateScale(0.015f);

            foreach (ModelMesh mesh in RocketModel.Meshes)
            {
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    // Binds the mesh vertex and index data to the device so the draw calls inside
                    // the effect pass below can use it.
                    gfxDev.VertexDeclaration = part.VertexDeclaration;
                    gfxDev.Vertices[0].SetSource(mesh.VertexBuffer,
                                                     part.StreamOffset,
                                                     part.VertexStride);

                    gfxDev.Indices = mesh.IndexBuffer;
                }
                foreach (Effect effect in mesh.Effects)
                {
                    BasicEffect e = effect as BasicEffect;
                    e.EnableDefaultLighting();
                    e.Projection = Camera.Projection;
                    e.View = Camera.View;
                    // The effect and its first pass are begun once per mesh; each rocket only
                    // changes World and DiffuseColor, and CommitChanges pushes those to the device
                    // inside the open pass.
                    e.Begin();
                    e.Techniques[0].Passes[0].Begin();
                    foreach (Rocket r in Items)
                    {
                        if (r.Active)
                        {
                            // Forward is set to the heading and Left is derived from the identity
                            // Up, so the model turns about the vertical axis to face its motion.
                            Matrix rot = Matrix.Identity;
                            rot.Forward = Vector3.Normalize(r.Velocity);
                            rot.Left = Vector3.Cross(rot.Up, rot.Forward);
                            // Order is bone transform, then scale, then rotation, then translation
                            // to the rocket's position.
                            e.World = transforms[mesh.ParentBone.Index] * Scale * rot * Matrix.CreateTranslation(r.Location);
                            // Deflected rockets are tinted red and others white.
                            e.DiffuseColor = r.Deflected ? Color.Red.ToVector3() : Color.White.ToVector3();

                            e.CommitChanges();

                            ModelMeshPart part = mesh.MeshParts[0];
                            gfxDev.DrawIndexedPrimitives(PrimitiveType.TriangleList,
                                part.BaseVertex, 0, part.NumVertices,
                                part.StartIndex, part.PrimitiveCount);
                        }
                    }
                    e.Techniques[0].Passes[0].End();
                    e.End();
                }
            }
        }
    }
}
