/*
 * Weapons are actors built from named templates in an XML weapon bank, and they fire patterns
 * taken from a pattern bank. A Hostile attaches a weapon to one of its slots. After that, every
 * Update snaps the weapon to that slot and then advances any running pattern. Fire starts a
 * PatternState that releases waves over several Updates through BulletSpawnCallBack, which hands
 * each velocity to the bullet or rocket manager. Weapons on odd slots are drawn mirrored.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SkinnedModel;
using GameData;

namespace XRoad
{
	public class Weapon : Actor
	{
        private const string WeaponBankFilename = "weaponbank.xml";
        private static Dictionary<string, WeaponTemplate> weaponMap;
        private static Dictionary<string, Pattern> patternMap;

        static Vector3 AmibientLightColor = new Vector3(0.25f, 0.25f, 0.25f);
        
        private float DeflectionSpeedFactor;
        private float Hitpoints;
        private float ReloadTime;
        private ProjectileType projectileType;
        Hostile AttachmentBase;
        int AttachmentBoneIndex;
        Pattern CurrentPattern;
        PatternState CurrentPatternState;

        public bool Stuck;

        private float LastShotTime;

        /// <summary>
        /// Runs before the first use of Weapon, so Game.ContentManager must already be able to load
        /// both XML banks by then.
        /// </summary>
        static Weapon()
        {
            WeaponBankContent weaponBank = Game.ContentManager.Load<WeaponBankContent>("Content/XML/weaponbank");
            weaponMap = weaponBank.Weapons;

            PatternBankContent patternBank = Game.ContentManager.Load<PatternBankContent>("Content/XML/patternbank");
            patternMap = patternBank.Patterns;
        }

        /// <summary>
        /// Returns null when the name is not in the weapon bank or anything else throws, so callers
        /// must check the result. Any visual other than RocketLauncher gets the bullet gun model.
        /// </summary>
        public static Weapon Factory(string weaponName)
        {
            try
            {
                WeaponTemplate template = weaponMap[weaponName];
                ModelManager.ModelID ModelID;
                switch(template.Visual)
                {
                    case WeaponVisual.RocketLauncher: ModelID = ModelManager.ModelID.RocketGun; break;
                    default: ModelID = ModelManager.ModelID.BulletGun; break;
                }
                Weapon w = new Weapon(ModelID);
                w.DeflectionSpeedFactor = template.DeflectionSpeedFactor;
                w.Hitpoints = template.Hitpoints;
                w.projectileType = template.Projectile;
                w.SetPattern(template.Pattern);
                w.ReloadTime = template.ReloadTime;
                // Lets the first shot through once TimeSeconds passes 1: TimeSeconds - (1 - R) > R
                // reduces to TimeSeconds > 1 for any reload time R.
                w.LastShotTime = -template.ReloadTime + 1;
                return w;
            }
            catch
            {
                return null;
            }
        }

		public Weapon(ModelManager.ModelID modelID)
		{
			Model3D = ModelManager.GetModel(modelID);
			float r = Model3D.Meshes[0].BoundingSphere.Radius;
			// Scales the model so the first mesh's bounding sphere has radius 0.3: a radius of 1.5
			// gives UniformScale 0.2.
			UniformScale = 0.3f / r;
		}

		protected override void Setup()
		{
			base.Setup();
		}

        public void SetPattern(string _key)
        {
            try
            {
                // An unknown key leaves the current pattern unchanged, because the lookup
                // exception is swallowed.
                CurrentPattern = patternMap[_key];
            }
            catch { }
        }

        Vector3 AttachmentOffset = Vector3.Zero;
        Vector3 AttachmentRelativeRotation = Vector3.Zero;

        public void AttachTo(Hostile _Base, int _BoneIndex, Vector3 _Offset, Vector3 _RelativeRotation)
        {
            AttachmentBase = _Base;
            AttachmentBoneIndex = _BoneIndex;
            AttachmentOffset = _Offset;
            AttachmentRelativeRotation = _RelativeRotation;
            // Any exception from this first placement is swallowed, which leaves the position to
            // be set by the next Update.
            try
            {
                UpdatePosition();
            }
            catch { }
        }

        public PatternState Pattern
        {
            get
            {
                return CurrentPatternState;
            }
        }

        public delegate void BulletSpawnDelegate(Vector3 Velocity);

        // Called when a bullet is Spawned. At this time we do not know yet what kind of character
        // the Bullet belongs to.
        // This is actually encapsulation to Manage a Bullet Factory.
        public virtual void BulletSpawnCallBack(Vector3 Velocity)
        {
            switch (projectileType)
            {
                case ProjectileType.Bullet:
                    // Bullets get the attached Hostile as owner (null if unattached) and the
                    // template's deflection factor. Projectile types other than Bullet and Rocket
                    // spawn nothing.
                    XRoadGame.BulletManager.SpawnBullet(Location, Velocity, AttachmentBase, DeflectionSpeedFactor);
                    break;
                case ProjectileType.Rocket:
                    RocketManager.SpawnRocket(Location, Velocity);
                    break;
                default: return;
            }
        }

        // This class is use for making weapon fire a sequence of bullets.
        public class PatternState
        {
            const float PiOver180 = (float)Math.PI / 180;

            float StartTime;

            int WaveCount;
            Pattern Pattern;
            BulletSpawnDelegate SpawnBullet;
            Vector3 Direction;

            public PatternState(Pattern Pattern, float StartTime, Vector3 Direction, BulletSpawnDelegate SpawnBullet)
            {
                this.SpawnBullet = SpawnBullet;
                this.Pattern = Pattern;
                this.StartTime = StartTime;
                this.Direction = Direction;
            }

            public bool Process(float Time)
            {
                if (WaveCount >= Pattern.WaveCount) return false;
                // Wave n fires once strictly more than n * SecondBetweenWave has elapsed. So wave
                // 0 waits for a Time later than StartTime, and one call fires at most one wave.
                if (Time - StartTime > WaveCount * Pattern.SecondBetweenWave)
                {
                    // The fan starts half the aperture to one side and steps by aperture /
                    // (BulletPerWave - 1): an aperture of 90 degrees with 4 bullets gives -45,
                    // -15, 15 and 45.
                    Vector3 Direction = Vector3.Transform(this.Direction, Matrix.CreateFromAxisAngle(Vector3.Up, 
                        -Pattern.WaveApertureAngle * PiOver180 * 0.5f));
                    Matrix Rotation = Matrix.CreateFromAxisAngle(Vector3.Up,
                        Pattern.WaveApertureAngle * PiOver180 / (Pattern.BulletPerWave - 1));
                    Direction.Normalize();
                    Direction *= Pattern.BulletSpeed;
                    for (int i = 0; i < Pattern.BulletPerWave; i++)
                    {
                        SpawnBullet(Direction);
                        Direction = Vector3.Transform(Direction, Rotation);
                    }
                    // The next wave's center turns by RotationBetweenWave degrees, so successive
                    // waves sweep around the vertical axis.
                    this.Direction = Vector3.Transform(this.Direction, Matrix.CreateFromAxisAngle(Vector3.Up,
                        Pattern.RotationBetweenWave * PiOver180));
                    WaveCount++;
                }
                return true;
            }

            public bool IsFinish
            {
                get
                {
                    return WaveCount >= Pattern.WaveCount;
                }
            }

            //Return a positive number if the pattern is finished at this time, or a negative number
            //if it is not the case.
            public float FinishTill(float _Time)
            {
                if (IsFinish)
                {
                    // Example: 3 waves spaced 0.2 apart, started at 10 and queried at 11, give 11
                    // - 10 - 0.6 = 0.4.
                    return _Time - StartTime - Pattern.WaveCount * Pattern.SecondBetweenWave;
                }
                else
                {
                    return -1;
                }
            }
        }

        public void StopPattern()
        {
            if (CurrentPatternState != null)
            {
                // Dropping the state means the waves not yet fired never fire.
                CurrentPatternState = null;
            }
        }

        private void UpdatePosition()
        {
            if (AttachmentBase != null)
            {
                // Composes the slot transform with the base's World. Location takes its
                // translation, and Rotation keeps the whole matrix, translation included.
                Matrix tmp =
                    AttachmentBase.SlotLocations(AttachmentBoneIndex) * 
                    AttachmentBase.World;
                Location = tmp.Translation;
                Rotation = tmp;
            }
        }

        public override void Update()
        {
			base.Update();
            // Repositioning before processing makes a wave spawn from this frame's slot location.
            // When Process returns false, the finished pattern is cleared.
            UpdatePosition();
            if (CurrentPatternState != null && !CurrentPatternState.Process(TimeSeconds))
            {
                CurrentPatternState = null;
            }
        }

        public void Fire()
        {
            if (Stuck) return;
            if (TimeSeconds - LastShotTime > ReloadTime)
            {
                LastShotTime = TimeSeconds;
                // The aim is flattened to the horizontal plane and normalized before it is handed
                // to the pattern.
                Vector3 Direction = Forward;
                Direction.Y = 0;
                Direction.Normalize();
                // A new shot replaces any running pattern, so the previous pattern's unfired waves
                // are dropped.
                CurrentPatternState = new PatternState(CurrentPattern, TimeSeconds, Direction, BulletSpawnCallBack);
            }
        }

		public override void Draw()
		{
            Device.RenderState.AlphaBlendEnable = false;
            Device.RenderState.DepthBufferWriteEnable = true;

            // Odd slots are drawn mirrored on X. The mirror reverses triangle winding, so the
            // culled face is switched to keep the outside of the model visible.
            if (AttachmentBoneIndex % 2 == 0)
            {
                Device.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
                World = Rotation;
            }
            else
            {
                Device.RenderState.CullMode = CullMode.CullClockwiseFace;
                World = Matrix.CreateScale(-1, 1, 1) * Rotation;
            }

			// Only the first mesh is drawn, and its first effect must be a BasicEffect for the
			// cast below to give a usable effect.
			ModelMesh myModelMeshes = Model3D.Meshes[0];
			BasicEffect be = myModelMeshes.Effects[0] as BasicEffect;
			be.View = Camera.View;
			be.Projection = Camera.Projection;
			
			be.EnableDefaultLighting();
			be.AmbientLightColor = AmibientLightColor;
			be.World = World;
            myModelMeshes.Draw();
		}
	}
}
