/*
 * Defines a skinned enemy that picks its texture from its respawn settings, loops an idle or
 * stunned clip depending on Active, and steps a slash combo through one-shot clips shared by every
 * instance. Die makes the enemy inactive, triggers a slowdown, awards points (doubled when
 * stunned) and schedules a respawn from the instance or template delay. Draw renders the whole
 * model with periodic spark bursts while inactive. When the enemy is fragmented, Draw instead
 * redraws the first mesh part several times with device clip planes so it looks split into shifted
 * pieces. It ends with a blinking fragment or compression icon projected above the enemy, then
 * resets the depth and sampler states.
 */
namespace XRoad
{
    using System;
    using System.Linq;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using SkinnedModel;
    using BoundingSphere = Microsoft.Xna.Framework.BoundingSphere;

    public class Grunt : Hostile
    {
        /// <summary>
        /// Clip chosen in Setup; Update picks the looping clip each frame from Active instead.
        /// </summary>
        SkinnedModel.AnimationClip CurrentAnim; 
        /// <summary>
        /// The clips are static, so they are cut from the model's take once and shared by every
        /// Grunt; Setup fills them only while WaitAnim is still null.
        /// </summary>
        static AnimationClip WaitAnim;

        static AnimationClip StunAnim; 
        static AnimationClip HitStartAnim;
        static AnimationClip HitCycle1Anim;
        static AnimationClip HitCycle2Anim;
        static AnimationClip HitCycle3Anim;

        Texture2D Texture;
        /// <summary>
        /// Real-time second of the last spark burst, used to space bursts at least 0.1 s apart.
        /// </summary>
        private float LastLighting;

        /// <summary>
        /// Per-instance generator for the random spark directions and origins.
        /// </summary>
        System.Random Rand = new Random();

        public override float MaxDesactivationTime
        {
            get
            {
                return 8.0f;
            }
        }

        protected override int BaseScorePoint
        {
            get
            {
                return 100;
            }
        }

        /// <summary>
        /// Indexes the animation player's bone transforms, rotating the slot number through seven
        /// entries starting at 5: slot 0 gives entry 5, slot 1 entry 6, slot 2 wraps to entry 0.
        /// </summary>
        public override Matrix SlotLocations(int slot)
        {
            return animationPlayer.GetWorldTransforms()[(5 + slot) % 7];
        }

        protected override void Setup()
        {
            SetMesh(ModelManager.ModelID.Grunt);
            UniformScale = 0.089f;
            CollisionRadius = 0.7f;
            // Animation is set up only when the model's Tag carries skinning data; otherwise this
            // method leaves animationPlayer unset.
            SkinningData skinnedDataTag = Model3D.Tag as SkinningData;

            if (skinnedDataTag != null)
            {

                animationPlayer = new AnimationPlayer(skinnedDataTag);

                if (WaitAnim == null)
                {
                    // Every sub-clip is cut from the single take stored under "Take 001", each
                    // from its own range given to the AnimationClip constructor.
                    AnimationClip TakeClip = skinnedDataTag.AnimationClips["Take 001"];

                    WaitAnim = new AnimationClip(TakeClip, 0, 0);
                    StunAnim = new AnimationClip(TakeClip, 2, 60);
                    HitStartAnim= new AnimationClip(TakeClip, 65, 80);
                    HitCycle1Anim= new AnimationClip(TakeClip, 80, 95);
                    HitCycle2Anim= new AnimationClip(TakeClip, 95, 110);
                    HitCycle3Anim= new AnimationClip(TakeClip, 110, 125);
                }

                CurrentAnim = WaitAnim;
                animationPlayer.LoopAnim(CurrentAnim);
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            // A Grunt with zero delay on both template and instance gets the Grunt1 texture; any
            // nonzero respawn delay selects GruntR instead.
            if(enemyTemplate.RespawnDelay == 0.0f && enemyInstance.RespawnDelay == 0.0f)
            {
                Texture = TextureManager.GetTexture(TextureManager.TextureID.Grunt1);
            }
            else
            {
                Texture = TextureManager.GetTexture(TextureManager.TextureID.GruntR);
            }
        }

        public override void Die(bool Nodelay, MainCharacter Instigator)
        {
            // Base Die runs first; an enemy that is already inactive gets no slowdown, points or
            // respawn from the code below.
            base.Die(Nodelay, Instigator);

            if (!Active)
            {
                return;
            }

            // Points are 100 plus ExtraScorePoint, doubled when stunned: with 20 extra, a stunned
            // kill gives 240 to the instigator's index.
            Active = false;

            // start slowdown
            Actor.Game.SlowDown();

            // add score :
            XRoadGame.ScoreBoard.AddPoints(Instigator.Index, (100 + ExtraScorePoint) * (Stunned ? 2 : 1));

            // With no delay on either the instance or the template the enemy stays dead and
            // MustRespawn is left as it was.
            if (EnemyInstance.RespawnDelay == 0.0f && EnemyTemplate.RespawnDelay == 0.0f)
            {
                return;
            }

            // spawn respawn
            if (EnemyInstance.RespawnDelay != 0.0f)
            {
                // A nonzero instance delay takes precedence over the template's.
                RespawnTime = EnemyInstance.RespawnDelay;
            }
            else
            {
                RespawnTime = EnemyTemplate.RespawnDelay;
            }

            MustRespawn = RespawnTime == 0 ? false : true;
        }

        public override void Update()
        {
            // The idle loop plays while active and the stun loop while inactive; this is set every
            // frame, before the base update.
            animationPlayer.LoopAnim(Active ? WaitAnim : StunAnim);

            base.Update();
        }

        protected override void PlaySlashAnim()
        {
            // Hits on a fragmented or compressed enemy don't start a slash clip.
            if (this.IsFragmented || this.IsCompressed)
            {
                return;
            }

            AnimationClip OneShotClip = animationPlayer.OneShotClip;
            // Combo chain: any other clip, or none, starts HitStartAnim; after that each hit moves
            // HitStart to Cycle1, Cycle1 to Cycle2, Cycle2 to Cycle3 and Cycle3 back to Cycle1.
            // This variant interrupts the one-shot clip that is playing.
            if (OneShotClip == HitStartAnim)
            {
                animationPlayer.PlayOneShotInterruptAnim(HitCycle1Anim, 0.0f);
            }
            else if (OneShotClip == HitCycle1Anim)
            {
                animationPlayer.PlayOneShotInterruptAnim(HitCycle2Anim, 0.0f);
            }
            else if (OneShotClip == HitCycle2Anim)
            {
                animationPlayer.PlayOneShotInterruptAnim(HitCycle3Anim, 0.0f);
            }
            else if (OneShotClip == HitCycle3Anim)
            {
                animationPlayer.PlayOneShotInterruptAnim(HitCycle1Anim, 0.0f);
            }
            else
            {
                animationPlayer.PlayOneShotAnim(HitStartAnim, 0.0f);
            }
        }

        protected override void PlaySlashAnimNoInterrupt()
        {
            // Same chain as PlaySlashAnim, but started through PlayOneShotAnim rather than the
            // interrupting call, and without the fragmented or compressed check.
            AnimationClip OneShotClip = animationPlayer.OneShotClip;
            if (OneShotClip == HitStartAnim)
            {
                animationPlayer.PlayOneShotAnim(HitCycle1Anim, 0.0f);
            }
            else if (OneShotClip == HitCycle1Anim)
            {
                animationPlayer.PlayOneShotAnim(HitCycle2Anim, 0.0f);
            }
            else if (OneShotClip == HitCycle2Anim)
            {
                animationPlayer.PlayOneShotAnim(HitCycle3Anim, 0.0f);
            }
            else if (OneShotClip == HitCycle3Anim)
            {
                animationPlayer.PlayOneShotAnim(HitCycle1Anim, 0.0f);
            }
            else
            {
                animationPlayer.PlayOneShotAnim(HitStartAnim, 0.0f);
            }
        }

        public override void Draw()
        {
            // The texture parameter is set even for dead enemies, before the Alive check.
            Model3D.Meshes[0].Effects[0].Parameters["Texture"].SetValue(Texture);

            if (!Alive)
            {
                return;
            }

            if (!IsFragmented)
            {
                base.Draw();

                // While inactive, at most one spark burst is emitted per 0.1 real seconds.
                if (!Active && ((Actor.RealTimeSeconds - LastLighting) > 0.1f))
                {
                    // D is a random unit direction whose Y is never negative, so sparks head
                    // sideways or upward. L is a random point within 0.3 per axis of a spot 1.5
                    // above the enemy.
                    Vector3 D = Vector3.Normalize(new Vector3(-1.0f + 2.0f * (float)Rand.NextDouble(), (float)Rand.NextDouble(), -1.0f + 2.0f * (float)Rand.NextDouble()));
        
                    Vector3 L = Location + Vector3.Up * 1.5f + 0.3f * new Vector3(-1.0f + 2.0f * (float)Rand.NextDouble(), -1.0f + 2.0f * (float)Rand.NextDouble(), -1.0f + 2.0f * (float)Rand.NextDouble());
                    // About 20 particles are laid along the segment from L to L + 0.5 D, each
                    // given velocity 3 D.
                    for (float t = 0; t < 0.5f; t += 0.025f)
                    {
                        XRoadGame.SparkParticleSystem.AddParticle(L + t * D, 3.0f * D);
                    }

                    LastLighting = Actor.RealTimeSeconds;
                }
            }
            else if (FragmentationIndex <= 3)
            {
                // Only indices up to 3 draw mesh copies; above that only the icon further down is
                // drawn. Render state and buffers are bound once here for all copies.
                PrepareFragmentMesh();

                Matrix VPMatrix = Actor.Camera.View * Actor.Camera.Projection;
                // Planes transform by the inverse transpose of the point transform, so m carries
                // world-space planes into the clip space of the view-projection.
                Matrix m = Matrix.Invert(VPMatrix);
                m = Matrix.Transpose(m);

                const float BaseOffset = 0.05f;
                // Pieces spread further as the index grows: index 2 gives 0.05 + 0.01 = 0.06.
                float Offset = BaseOffset + 0.005f * FragmentationIndex;

                Vector3[] ClippingPlanesBase = 
                {
                    new Vector3(1.0f, 0.0f, 0.0f),
                    new Vector3(1.0f, 1.0f, 1.0f),
                    new Vector3(1.0f, -1.0f, 1.0f),
                };

                Vector3[] ClippingPlanes = ClippingPlanesBase;

                Vector3 BaseLocation = Location;

                // Index 1, 2 or 3 uses that many planes, giving 2, 4 or 8 copies.
                int EffNumPlanes = FragmentationIndex > ClippingPlanes.Length ? ClippingPlanes.Length :FragmentationIndex;
                int numFragments = 1 << EffNumPlanes;

                Actor.Device.ClipPlanes.DisableAll();

                for (int i = 0; i < numFragments; i++)
                {
                    Vector3 P = BaseLocation;
                    Vector3[] CP = new Vector3[ClippingPlanes.Length];
                    for (int k = 0; k < ClippingPlanes.Length; k++)
                    {
                        // Bit k of the copy number picks the sign of direction k, so each copy
                        // gets a different combination; copy 5 (binary 101) uses +, -, + for
                        // directions 0, 1, 2.
                        int bit = (i & (1 << k)) != 0 ? 1 : -1;

                        Vector3 LDir = (float)bit  * ClippingPlanesBase[k];

                        LDir = Vector3.Transform(LDir, Rotation);
                        LDir.Normalize();

                        // All three directions shift the copy, even those whose planes stay
                        // disabled, so at index 1 every copy also moves along directions 1 and 2.
                        P += LDir * Offset;
                        CP[k] = LDir;
                    }

                    for (int k = 0; k < EffNumPlanes; k++)
                    {
                        Vector3 Dir = CP[k];
                        // The plane has normal Dir and passes through the copy's shifted centre
                        // raised one unit; its last term is minus the dot product of that point
                        // with Dir.
                        Vector4 R = new Vector4(Dir, -Vector3.Dot(P + Vector3.Up, Dir));
                        R = Vector4.Transform(R, m);

                        Plane pl = new Plane(R);
                        // Only the first EffNumPlanes device planes are enabled; the rest stay off
                        // from DisableAll.
                        Actor.Device.ClipPlanes[k].Plane = pl;
                        Actor.Device.ClipPlanes[k].IsEnabled = true;
                    }

                    // DrawFragment builds its world matrix from Location, so Location is moved for
                    // each copy and restored after the loop. The clip planes are then disabled so
                    // later draws are not cut.
                    Location = P;
                    DrawFragment();
                }
                Location = BaseLocation;
                Actor.Device.ClipPlanes.DisableAll();
            }

            // The icon shows while fragmented below index 10 or while compressed with a factor
            // below 1; the fragment textures win when both hold.
            bool DrawFragmentNumber = IsFragmented && (FragmentationIndex < 10);
            bool DrawCompressionPercent = IsCompressed && (CompressionFactor < 1);

            if (DrawFragmentNumber || DrawCompressionPercent)
            {
                Actor.Game.spriteBatch.Begin();
                Matrix VPMatrix = Actor.Camera.View * Actor.Camera.Projection;

                // When the view-projection's Up row is zero, the projection and icon are skipped.
                if (VPMatrix.Up.LengthSquared() != 0.0f)
                {
                    // Switches between the two textures of a pair every tenth of a second.
                    bool OddSecond = ((int)(Actor.RealTimeSeconds * 10.0f) & 1) == 0;
                    Texture2D t = TextureManager.GetTexture(DrawFragmentNumber ? (OddSecond ? TextureManager.TextureID.Fragment0 : TextureManager.TextureID.Fragment1) : (OddSecond ? TextureManager.TextureID.Compression0 : TextureManager.TextureID.Compression1));
                    // A point 1.7 above the enemy is projected, divided by Z, flipped in Y and
                    // mapped from -1..1 onto 1280 by 720. A projected (0, 0) lands at (640, 360),
                    // and the 44 by 50 icon is centred there.
                    Vector3 projectedStringLocation = Vector3.Transform(Location + Vector3.Up * 1.7f, VPMatrix);
                    projectedStringLocation = projectedStringLocation / projectedStringLocation.Z;
                    projectedStringLocation.Y = -projectedStringLocation.Y;
                    projectedStringLocation += Vector3.One;
                    projectedStringLocation *= 0.5f;
                    projectedStringLocation.X *= 1280.0f;
                    projectedStringLocation.Y *= 720.0f;
                    Rectangle coverR = new Rectangle((int)projectedStringLocation.X - 22, (int)projectedStringLocation.Y - 25, 44, 50);
                    Actor.Game.spriteBatch.Draw(t, coverR, Color.White);
                }
                else
                {
                    DrawFragmentNumber = false;
                }

                Actor.Game.spriteBatch.End();
            }

            // These states are set back after every draw because a SpriteBatch pass changes depth
            // and sampler addressing.
            Actor.Device.RenderState.DepthBufferEnable = true;
            Actor.Device.SamplerStates[0].AddressU = TextureAddressMode.Wrap;
            Actor.Device.SamplerStates[0].AddressV = TextureAddressMode.Wrap;
        }

        void PrepareFragmentMesh()
        {
            // Fixed state and camera parameters shared by all fragment copies; only the first mesh
            // and its first part are bound and drawn.
            Actor.Device.RenderState.AlphaBlendEnable = false;
            Actor.Device.RenderState.DepthBufferWriteEnable = true;
            Actor.Device.RenderState.CullMode = CullMode.CullCounterClockwiseFace;

            ModelMesh mesh = Model3D.Meshes[0];
            Effect e = mesh.Effects[0];
            ModelMeshPart meshPart = mesh.MeshParts[0];

            e.Parameters["LightColor"].SetValue(DiffuseColor.ToVector4());
            e.Parameters["View"].SetValue(Actor.Camera.View);
            e.Parameters["Projection"].SetValue(Actor.Camera.Projection);
            e.Parameters["CompressionBlendFactor"].SetValue(0);

            // Bone matrices are uploaded only when present; otherwise the effect's Bones parameter
            // is left as it was.
            if (bones != null)
            {
                e.Parameters["Bones"].SetValue(bones);
            }

            Actor.Device.VertexDeclaration = meshPart.VertexDeclaration;
            Actor.Device.Vertices[0].SetSource(mesh.VertexBuffer, meshPart.StreamOffset, meshPart.VertexStride);
            Actor.Device.Indices = mesh.IndexBuffer;
        }

        void DrawFragment()
        {
            ModelMesh mesh = Model3D.Meshes[0];
            Effect e = mesh.Effects[0];

            // World uses the current Location, which Draw shifts for each copy.
            e.Parameters["World"].SetValue(ScaleMatrix * Rotation * Matrix.CreateTranslation(Location));

            e.Begin();
            e.Techniques[0].Passes[0].Begin();

            ModelMeshPart meshPart = mesh.MeshParts[0];
            Actor.Device.DrawIndexedPrimitives(PrimitiveType.TriangleList, meshPart.BaseVertex, 0, meshPart.NumVertices, meshPart.StartIndex, meshPart.PrimitiveCount);

            e.Techniques[0].Passes[0].End();
            e.End();
        }

        struct Fragment
        {
            public Vector3 Location;
            public Vector3 RotationAxis;
            public int MeshIndex;
            public float RotationPace;

            public Fragment(int MeshIndex, Vector3 Location, Vector3 RotationAxis, float RotationPace)
            {
                this.MeshIndex = MeshIndex;
                this.Location = Location;
                // The rotation axis is stored normalized.
                this.RotationAxis = Vector3.Normalize(RotationAxis);
                this.RotationPace = RotationPace;
            }
        }
    }
}
