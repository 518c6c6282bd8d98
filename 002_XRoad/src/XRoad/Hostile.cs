/*
 * Base class for the road's enemies. A static lookup of enemy templates is loaded once; Factory
 * picks a template by model name, builds a Grunt or Lieutenant and initializes it. Each Update
 * runs one of two states. While Active, the hostile turns toward the nearer main character and
 * fires its weapons. Once inactive, it counts down a deactivation window during which slashes
 * fragment it and kicks compress it, then it explodes or vanishes and either respawns through
 * Initialize or is destroyed. A shield, if the template defines one, absorbs damage in Hurt before
 * hitpoints are touched.
 */
#region using directives

using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

#endregion

namespace XRoad
{
    public abstract class Hostile : Actor
    {
        #region Fields

        /// <summary>
        /// Shield capacity restored on every reactivation; Hurt passes any damage beyond it on to
        /// the body.
        /// </summary>
        const float ShieldMaxHitpoints = 150.0f;

        protected GameData.EnemyTemplate enemyTemplate;
        protected GameData.EnemyInstance enemyInstance;

        /// <summary>
        /// Four slots, filled in order from the instance's weapon list by Initialize and emptied by
        /// Die.
        /// </summary>
        protected Weapon[] WeaponSlots = new Weapon[4];

        // Combat
        protected float LastHitTime = -1000;
        float hitpoints = 100.0f;
        protected bool Active = true;
        public int FragmentationCount = 1;
        float ShieldHitpoints = ShieldMaxHitpoints;
        /// <summary>
        /// Handle from ShieldManager; -1 means this hostile has no shield, and ShieldIsUp and
        /// OwnAShield both test it.
        /// </summary>
        int ShieldID = -1;

        bool Compressed;
        bool Fragmented;
        float LastCompressionTime;
        float LastFragmentationTime;
        public int FragmentationIndex;
        protected int ExtraScorePoint;
        protected float RespawnTime;
        public bool MustRespawn;
        Cue IncapacitedSound;
        protected float DesactivationTime;
        public bool Explosing;
        float ShieldDownTime;

        /// <summary>
        /// Shared by all hostiles and keyed by EnemyInstance.EnemyModel; filled by the static
        /// constructor.
        /// </summary>
        static Dictionary<string, GameData.EnemyTemplate> enemyMap;
        /// <summary>
        /// Both timestamps are static, so the 0.05 s throttle on impact and explosion sounds
        /// applies across all hostiles, not per hostile.
        /// </summary>
        static float LastImpactSound;
        static float LastExplosionSound;

        #endregion

        #region Properties

        public abstract Matrix SlotLocations(int i);

        protected abstract int BaseScorePoint { get; }

        public abstract float MaxDesactivationTime { get; }

        public Actor Enemy { get; set; }

        public GameData.EnemyTemplate EnemyTemplate
        {
            get { return enemyTemplate; }
        }

        public GameData.EnemyInstance EnemyInstance
        {
            get { return enemyInstance; }
        }

        public bool Stunned
        {
            get
            {
                return false;
            }
        }

        public float LifePercentage
        {
            get
            {
                // Fraction of the template's full hitpoints, e.g. 50 left of 100 gives 0.5.
                return hitpoints / enemyTemplate.Hitpoints;
            }
        }

        public bool IsActive
        {
            get { return Active; }
        }

        public bool IsCompressed
        {
            get { return Compressed; }
        }

        public bool IsFragmented
        {
            get { return Fragmented; }
        }

        public bool ShieldIsUp
        {
            get { return ShieldID >= 0 && ShieldHitpoints > 0; }
        }

        public bool OwnAShield
        {
            get { return ShieldID >= 0; }
        }
        #endregion
        #region Methods

        static Hostile()
        {
            // Runs once, before Factory first reads enemyMap.
            var enemybank = Game.ContentManager.Load<GameData.EnemyBankContent>("Content/XML/enemybank");
            enemyMap = enemybank.EnemyTemplates;
        }

        /// <summary>
        /// Also used to respawn, so it must reset every piece of combat, fragmentation and
        /// compression state that Die, Slash and Kick change.
        /// </summary>
        public virtual void Initialize()
        {
            SetLocation(enemyInstance.Location);

            hitpoints = enemyTemplate.Hitpoints;
            int i = 0;
            // Entry i goes to slot i, and that index is handed to AttachTo as the weapon's slot
            // number.
            foreach (string name in enemyInstance.Weaponry)
            {
                Weapon weapon = Weapon.Factory(name);
                WeaponSlots[i] = weapon;
                weapon.AttachTo(this, i, Vector3.Zero, Vector3.Zero);
                ++i;
            }

            Alive = true;
            Active = true;
            Compressed = Fragmented = false;
            LastCompressionTime = LastFragmentationTime = 0.0f;
            FragmentationIndex = 0;
            FragmentationCount = 1;
            CompressionFactor = 0.0f;
            CompressionDamage = 2;
            ExtraScorePoint = 0;
            // A zero reactivation time means no shield. The shield is spawned once; later calls
            // only refill and reactivate it, so a respawned hostile keeps its ShieldID.
            if (enemyTemplate.ShieldReactivationTime != 0.0f)
            {
                if (ShieldID < 0)
                {
                    ShieldID = ShieldManager.SpawnShield(this);
                }
                else
                {
                    ShieldHitpoints = ShieldMaxHitpoints;
                    ShieldManager.ReactivateShield(ShieldID);
                }
            }
        }

        public static Hostile Factory(GameData.EnemyInstance enemyInstance)
        {
            try
            {
                // An unknown model name throws here; the catch below turns that and any other
                // failure during construction or Initialize into a null result.
                GameData.EnemyTemplate template = enemyMap[enemyInstance.EnemyModel];
                Hostile hostile;
                switch (template.AI)
                {
                    case GameData.EnemyAI.Grunt:
                        hostile = new Grunt();
                        break;
                    case GameData.EnemyAI.Lieutenant:
                        hostile = new Lieutenant();
                        break;
                    default:
                        hostile = new Grunt();
                        break;
                }

                hostile.enemyInstance = enemyInstance;
                hostile.enemyTemplate = template;
                hostile.Initialize();
                return hostile;
            }
            catch
            {
                return null;
            }
        }

        public override void Destroy()
        {
            base.Destroy();
            foreach (Weapon w in WeaponSlots)
            {
                if (w != null)
                {
                    w.Destroy();
                }
            }
        }

        public virtual void Die(bool Nodelay, MainCharacter Instigator)
        {
            // Set even when already inactive, so a later Disperse or Hurled switches off the
            // explosion of an earlier kill.
            Explosing = !Nodelay;

            // A second Die only shortens the window when Nodelay is set; points, weapon teardown
            // and respawn setup happen just once, on the first transition out of Active.
            if (!Active)
            {
                if (Nodelay)
                {
                    DesactivationTime = 0.0f;
                }
                return;
            }

            Actor.Game.SlowDown();
            // ExtraScorePoint was built up by Ball and Mega hits in Hurt, so it adds to the
            // template's base score.
            XRoadGame.ScoreBoard.AddPoints(Instigator.Index, (BaseScorePoint + ExtraScorePoint) * (Stunned ? 2 : 1));

            Active = false;
            for (int i = 0; i < WeaponSlots.Length; ++i)
            {
                if (WeaponSlots[i] != null)
                {
                    WeaponSlots[i].Destroy();
                    WeaponSlots[i] = null;
                }
            }

            if (Nodelay)
            {
                DesactivationTime = 0.0f;
            }
            else
            {
                // Nodelay zeroes the window so the next Update removes the hostile at once;
                // otherwise slashes and kicks can land until MaxDesactivationTime runs out.
                DesactivationTime = MaxDesactivationTime;
            }

            if (this is Lieutenant)
            {
                MustRespawn = false;
                return;
            }
            else
            {
                // A non-zero delay on the instance overrides the template's. E.g. instance 0 and
                // template 5 gives RespawnTime 5; both 0 leaves MustRespawn false, so Update
                // destroys the hostile.
                if (EnemyInstance.RespawnDelay != 0.0f)
                {
                    RespawnTime = EnemyInstance.RespawnDelay;
                }
                else
                {
                    RespawnTime = EnemyTemplate.RespawnDelay;
                }
                MustRespawn = RespawnTime != 0.0f;
            }
            IncapacitedSound = XRoadGame.SoundManager.StartCue("electrique");
        }

        public void SetLocation(Vector2 _location)
        {
            Location.X = _location.X;
            // The 2D position maps to world X and Z.
            Location.Y = 0.0f; // The hostile stays on the floor !
            Location.Z = _location.Y;
        }

        public override void Update()
        {
            base.Update();

            if (Active)
            {
                // Counts down only after Hurt has broken the shield and set ShieldDownTime.
                if (ShieldID >= 0 && ShieldHitpoints <= 0 && enemyTemplate.ShieldReactivationTime != 0.0f)
                {
                    ShieldDownTime -= dT;
                    if (ShieldDownTime <= 0 && !Stunned)
                    {
                        ShieldHitpoints = ShieldMaxHitpoints;
                        ShieldManager.ReactivateShield(ShieldID);
                    }
                }
            }
            else
            {
                // Alive here means the hostile is inactive but still inside its deactivation
                // window.
                if (Alive)
                {
                    if (Actor.MainChars[0] != null)
                    {
                        Enemy = Actor.MainChars[0];
                        // Targets the nearer of the two main characters by squared distance,
                        // falling back to whichever is present.
                        if (Actor.MainChars[1] != null && Vector3.DistanceSquared(Location, Actor.MainChars[1].Location) < Vector3.DistanceSquared(Location, Enemy.Location))
                        {
                            Enemy = Actor.MainChars[1];
                        }
                    }
                    else
                    {
                        Enemy = Actor.MainChars[1];
                    }
                    if (Enemy != null)
                    {
                        // Gold highlights an unshielded hostile within reach that the target is
                        // facing: the cosine between the target's forward and the direction to the
                        // hostile above 0.7 is a cone of about 45 degrees.
                        if (!ShieldIsUp && Vector3.Distance(Enemy.Location, Location) < InteractionRadius + Enemy.CollisionRadius)
                        {
                            Vector3 dLoc = Location - Enemy.Location;
                            float cosa = Vector3.Dot(Enemy.Forward, Vector3.Normalize(dLoc));
                            if (cosa > 0.7f)
                            {
                                DiffuseColor = Color.Gold;
                            }
                            else
                            {
                                DiffuseColor = Color.White;
                            }
                        }
                        else
                        {
                            DiffuseColor = Color.White;
                        }
                    }

                    if (XRoadGame.NoMoreHostiles)
                    {
                        DesactivationTime = 0.0f;
                    }
                    // Counts in real time, unlike the shield and respawn timers that use dT, so
                    // the window is not stretched by Game.SlowDown.
                    DesactivationTime -= RealdT;
                    if (DesactivationTime <= 0)
                    {
                        Alive = false;
                        // Only a delayed death that was never slashed or kicked ends in the
                        // fireball, camera shake and sound.
                        if (Explosing && !Fragmented && !Compressed)
                        {
                            if (TimeSeconds - LastExplosionSound > 0.05f)
                            {
                                LastExplosionSound = TimeSeconds;
                                XRoadGame.SoundManager.PlayOneShot("explosion2");
                            }

                            XRoadGame.BoomParticleSystem.AddParticle(Location + 1.0f * Vector3.Up, Vector3.Zero);
                            // Each explosion adds one boom particle plus 30 fire and 30 smoke
                            // particles at one unit above the ground.
                            for (int i = 0; i < 30; ++i)
                            {
                                XRoadGame.ExplosionParticleSystem.AddParticle(Location + 1.0f * Vector3.Up, Vector3.Zero);
                                XRoadGame.ExplosionSmokeParticleSystem.AddParticle(Location + 1.0f * Vector3.Up, Vector3.Zero);
                            }
                            NewCamera.Shake();
                        }
                        // Stops the cue started by Die so it ends with the deactivation window.
                        if (IncapacitedSound != null)
                        {
                            XRoadGame.SoundManager.StopCue(IncapacitedSound);
                            IncapacitedSound = null;
                        }

                    }
                }
                if (!Alive)
                {
                    if (MustRespawn)
                    {
                        RespawnTime -= dT;
                        // Respawn waits until the slow-down has ended even after the delay is used
                        // up; Initialize sets Alive and Active again.
                        if (RespawnTime < 0 && Actor.Game.TimeIsNormal)
                        {
                            Initialize();
                        }
                    }
                    else
                    {
                        // Without a respawn the hostile tears itself down; the return skips the
                        // active behaviour below.
                        Destroy();
                        return;
                    }
                }
                return;
            }

            if (Stunned)
            {
                DiffuseColor = Color.Blue;
                foreach (Weapon w in WeaponSlots)
                {
                    if (w != null)
                    {
                        w.StopPattern();
                    }
                }
            }
            else
            {
                //Non stunned behaviour here
                if (Actor.MainChars[0] != null)
                {
                    Enemy = Actor.MainChars[0];
                    if (Actor.MainChars[1] != null && Vector3.DistanceSquared(Location, Actor.MainChars[1].Location) < Vector3.DistanceSquared(Location, Enemy.Location))
                    {
                        Enemy = Actor.MainChars[1];
                    }
                }
                else
                {
                    Enemy = Actor.MainChars[1];
                }

                if (Enemy != null)
                {
                    if (!ShieldIsUp && Vector3.Distance(Enemy.Location, Location) < InteractionRadius + Enemy.CollisionRadius)
                    {
                        Vector3 dLoc = Location - Enemy.Location;
                        float cosa = Vector3.Dot(Enemy.Forward, Vector3.Normalize(dLoc));
                        if (cosa > 0.7f)
                        {
                            DiffuseColor = Color.Gold;
                        }
                        else
                        {
                            DiffuseColor = Color.White;
                        }
                    }
                    else
                    {
                        DiffuseColor = Color.White;
                    }

                    //Turn toward foe
                    Vector3 dir = Enemy.Location - Location;
                    dir.Y = 0.0f;
                    dir.Normalize();
                    // The rotation's Forward row is set to the reverse of the direction to the
                    // target, with Left as Up cross that same reversed direction.
                    dir = -dir;
                    Vector3 left = Vector3.Cross(Vector3.Up, dir);

                    Matrix newRotationMatrix = Rotation;
                    newRotationMatrix.Forward = dir;
                    newRotationMatrix.Left = left;

                    Quaternion newRotationQuat = Quaternion.CreateFromRotationMatrix(newRotationMatrix);
                    Quaternion currentRotationQuat = Quaternion.CreateFromRotationMatrix(Rotation);
                    // Moves 5% of the remaining angle each Update, so turning is gradual and its
                    // speed depends on the update rate.
                    Quaternion resultRotationQuat = Quaternion.Slerp(currentRotationQuat, newRotationQuat, 0.05f);
                    resultRotationQuat.Normalize();
                    Rotation = Matrix.CreateFromQuaternion(resultRotationQuat);
                }
                // Weapons fire on every Update while active and not stunned.
                foreach (Weapon w in WeaponSlots)
                {
                    if (w != null)
                    {
                        w.Fire();
                    }
                }
            }
        }

        public virtual bool TestHit(Vector3 BulletLocation, float BulletRadius, GameData.ProjectileType Type, float Damage, MainCharacter Instigator)
        {
            // Only horizontal distance counts. E.g. bullet radius 0.5 at 1.4 units away is a hit
            // because 1.4 < 1.5.
            Vector3 LocDiff = (BulletLocation - Location);
            LocDiff.Y = 0.0f;
            float dist = LocDiff.Length();
            if (dist < 1 + BulletRadius)
            {
                // While the shield is up the bullet still counts as a hit and returns true, but
                // Hurt is not called.
                if (!ShieldIsUp)
                {
                    LastHitTime = TimeSeconds;
                    Hurt(Damage, Type, Instigator);
                }
                return true;
            }
            return false;
        }

        protected virtual void PlaySlashAnimNoInterrupt()
        {
        }

        public override void Hurt(float Amount, GameData.ProjectileType Type, MainCharacter Instigator)
        {
            if (ShieldIsUp)
            {
                // Overflow carries through: shield 150 and a hit of 200 leaves -50, so the shield
                // drops and 50 reaches hitpoints. A hit of exactly 150 leaves Amount 0 and
                // returns.
                ShieldHitpoints -= Amount;
                if (ShieldHitpoints <= 0)
                {
                    ShieldManager.DesactivateShield(ShieldID);
                    ShieldDownTime = EnemyTemplate.ShieldReactivationTime;
                    Amount = -ShieldHitpoints;
                }

                if (ShieldIsUp || Amount <= 0)
                {
                    return;
                }
            }

            if (Active)
            {
                if (TimeSeconds - LastImpactSound > 0.05f)
                {
                    LastImpactSound = TimeSeconds;
                    XRoadGame.SoundManager.PlayOneShot("bidon");
                }

                // Score bonus accumulates per hit while active and is paid out once by Die.
                switch (Type)
                {
                    case GameData.ProjectileType.Ball:
                        ++ExtraScorePoint;
                        break;
                    case GameData.ProjectileType.Mega:
                        ExtraScorePoint += 1024;
                        break;
                    default:
                        break;
                }

                hitpoints -= Amount;
                if (hitpoints <= 0)
                {
                    // A hit that kills goes to Die with a delay, so the deactivation window and
                    // explosion follow.
                    Die(false, Instigator);
                }
                else
                {
                    if (Type == GameData.ProjectileType.Melee)
                    {
                        PlaySlashAnim();
                    }
                    else
                    {
                        PlayHurtAnim();
                    }
                }
            }
        }

        protected virtual void PlayHurtAnim()
        {
        }

        protected virtual void PlaySlashAnim()
        {
        }

        /// <summary>
        /// A slash that kills falls straight through to the fragmentation branch in the same call,
        /// because Die has already cleared Active.
        /// </summary>
        public virtual void Slash(MainCharacter Instigator)
        {
            if (Active)
            {
                Hurt(10, GameData.ProjectileType.Melee, Instigator);
            }

            // Fragmenting and compressing exclude each other: a compressed hostile ignores slashes
            // and a fragmented one ignores kicks.
            if (!Active && !Compressed)
            {
                // Each hit during the window restarts it, keeping the hostile around while it is
                // being juggled.
                DesactivationTime = MaxDesactivationTime;
                // Count doubles 1, 2, 4, … up to 1024, ten doublings; fragments are spawned from
                // the doubling that reaches 16 onward.
                if (FragmentationCount < 1024)
                {
                    ++FragmentationIndex;
                    FragmentationCount *= 2;
                    if (FragmentationCount > 8)
                    {
                        FragmentManager.SpawnFragments(this);
                    }

                    PlaySlashAnim();
                }

                LastFragmentationTime = TimeSeconds;
                // Lifts the hostile 0.1 per hit until it reaches height 1.
                if (Location.Y < 1.0f)
                {
                    Location.Y += 0.1f;
                }
                Fragmented = true;
            }
        }

        public virtual void Kick(MainCharacter Instigator)
        {
            if (Active)
            {
                Hurt(10, GameData.ProjectileType.Melee, Instigator);
            }

            if (!Active && !Fragmented)
            {
                DesactivationTime = MaxDesactivationTime;

                CompressionFactor += 0.1f;
                // Damage doubles from the 2 set by Initialize up to 2048 after ten kicks; Hurled
                // uses it as the damage of the thrown fragment.
                if (CompressionDamage < 2048)
                {
                    CompressionDamage *= 2.0f;
                }
                // Each kick adds 0.1 compression, capped at 1 after ten kicks.
                CompressionFactor = CompressionFactor > 1.0f ? 1.0f : CompressionFactor;
                LastCompressionTime = TimeSeconds;
                if (Location.Y < 1.0f)
                {
                    Location.Y += 0.1f;
                }
                Compressed = true;
            }
        }

        public void Disperse(LinkedList<Actor> LockedActors, MainCharacter Instigator)
        {
            // With no targets nothing happens and the hostile keeps its state.
            if (LockedActors.Count == 0)
                return;
            FragmentManager.SpawnFragments(this);
            // Fragments go to the locked targets, leftovers without a target are cleared, then the
            // hostile dies at once with no explosion.
            FragmentManager.Disperse(this, LockedActors, Instigator);
            FragmentManager.ClearOwnedFragmentsWithoutTarget(this);
            Die(true, Instigator);
        }

        public void Hurled(Actor LockedActor, MainCharacter Instigator)
        {
            if (LockedActor == null)
                return;
            Vector3 origin = Location;
            Vector3 target = LockedActor.Location;
            float speed = 10.0f;

            // Launches one Mega fragment at speed 10 straight toward the locked actor, carrying
            // the damage built up by kicks.
            FragmentManager.SpawnFragment(origin, Vector3.Normalize(target - origin) * speed, CompressionDamage, LockedActor, GameData.ProjectileType.Mega, Instigator);
            Die(true, Instigator);
        }

        public override void Draw()
        {
            if (!Alive)
                return;

            base.Draw();

            if (Locked)
            {
                Game.spriteBatch.Begin(SpriteBlendMode.Additive);
                Matrix viewProj = Actor.Camera.View * Actor.Camera.Projection;

                // Markers are skipped while the view-projection's Up row is zero.
                if (viewProj.Up.LengthSquared() != 0)
                {
                    Texture2D tex = TextureManager.GetTexture(LockType == GameData.ProjectileType.Ball ? TextureManager.TextureID.LockingCircle : TextureManager.TextureID.LockingDisc);

                    // Projects the location, maps the -1..1 range to 0..1 with Y flipped, then
                    // scales to a 1280x720 pixel grid.
                    Vector3 pos = Vector3.Transform(Location, viewProj);
                    pos /= pos.Z;
                    pos.Y = -pos.Y;
                    pos += Vector3.One;
                    pos *= 0.5f;
                    pos.X *= 1280.0f;
                    pos.Y *= 720.0f;

                    // Zoom runs from 0 to 1 over 0.2 s after locking. E.g. at 0.1 s: zoom 0.5,
                    // half-size 80 (a 160 px square), alpha 127.
                    float zoomFactor = (RealTimeSeconds - lockedStartTime) / 0.2f;
                    if (zoomFactor > 1.0f)
                    {
                        zoomFactor = 1.0f;
                    }

                    int size = (int)MathHelper.Lerp(128, 32, zoomFactor);
                    Rectangle Rect = new Rectangle((int)pos.X - size, (int)pos.Y - size, 2 * size, 2 * size);
                    Actor.Game.spriteBatch.Draw(tex, Rect, new Color((byte)255, (byte)255, (byte)255, (byte)(255.0f * zoomFactor)));
                    // After 0.7 s the locking player's icon is added at a quarter of the marker
                    // size, 8 so a 16 px square.
                    if (RealTimeSeconds - lockedStartTime > 0.7f)
                    {
                        size /= 4;
                        Rect = new Rectangle((int)pos.X - size, (int)pos.Y - size, 2 * size, 2 * size);
                        tex = TextureManager.GetTexture(LockerIndex == 0 ? TextureManager.TextureID.MainCharacter1 : TextureManager.TextureID.MainCharacter2);
                        Actor.Game.spriteBatch.Draw(tex, Rect, new Color((byte)255, (byte)255, (byte)255, (byte)(255.0f * zoomFactor)));
                    }
                }

                Game.spriteBatch.End();
            }
        }

        #endregion
    }
}
