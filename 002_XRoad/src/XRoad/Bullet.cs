/*
 * Moves one enemy laser shot per frame and resolves what it meets. While not deflected, it records
 * its nearest ground distance to any main character in the shared MinDistance, damages a character
 * it reaches, or is turned back by a slash. Once deflected, it moves on real time, damages living
 * Hostile actors, loses efficiency with each hit, and clears the undeflected bullets it overlaps
 * through the BulletManager. Being a struct, it must be updated in place in its array slot for the
 * changes to stick.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace XRoad
{
    public struct Bullet
    {
        /// <summary>
        /// Shared by all bullets, so several deflections in one burst play the sound at most once
        /// every 0.05 real seconds.
        /// </summary>
        private static float LastDeflectSound = 0;
        /// <summary>
        /// BulletManager.Update resets this to 1000 before each pass, and every undeflected bullet
        /// lowers it, leaving the closest bullet-to-character distance for that frame.
        /// </summary>
        public static float MinDistance = 100;
        public const float BaseCollisionRadius = 0.3f;
        public const float BaseScale = 0.3f;
        public Vector3 Location;
        Vector3 Velocity;
        public bool Active;
        public bool Deflected;
        public MainCharacter Instigator;
        public Actor ShootInstigator;
        public float DeflectionSpeedFactor;

        public float efficiency;

        /// <summary>
        /// Size multiplier used for drawing and hit tests: efficiency 0 gives 1, 0.5 gives 5.5, and
        /// 1 gives 10.
        /// </summary>
        public float Scale { get { return MathHelper.Lerp(1.0f, 10.0f, efficiency); } }

        public void Initialize(Vector3 Location, Vector3 Velocity, Actor ShootInstigator, float DeflectionSpeedFactor)
        {
            this.Velocity = Velocity;
            this.Location = Location;
            this.Active = true;
            this.Deflected = false;
            this.ShootInstigator = ShootInstigator;
            this.DeflectionSpeedFactor = DeflectionSpeedFactor;
            this.efficiency = 0.0f;
        }

        public void Update()
        {
            float dT = Deflected ? Actor.RealdT : Actor.dT;
            Location += Velocity * dT;

            if (Location.X > 13.0f || Location.X < -13.0f || Location.Z > 9.5f || Location.Z < -9.5f)
            {
                Active = false;
                return;
            }

            if (!Deflected)
            {
                foreach (MainCharacter MC in Actor.MainChars)
                {
                    if (MC != null)
                    {
                        Vector3 dist = Location - MC.Location;
                        dist.Y = 0;
                        float Key = dist.Length();

                        if (Key < MinDistance)
                        {
                            MinDistance = Key;
                        }

                        if (Key < 1.5f)
                        {
                            // Inside 0.25 the bullet hits the character; between 0.25 and 1.5 it
                            // can be deflected if the character is slashing.
                            if (Key < 0.25f)
                            {
                                MC.TestDamages();
                                Active = false;
                                return;
                            }
                            else
                            {
                                MainCharacter.DEFLECT Deflect = MC.IsDeflectingLaser(Location);
                                if (Deflect == MainCharacter.DEFLECT.HoldSlash
                                    || 
                                    Deflect == MainCharacter.DEFLECT.TapSlash)
                                {
                                    float scale = Velocity.Length();

                                    if (Deflect == MainCharacter.DEFLECT.HoldSlash)
                                    {
                                        Velocity = Vector3.Normalize(MC.Forward) * 2.0f * scale;
                                        efficiency = 0.1f;
                                    }
                                    else
                                    {
                                        if (Key < 0.5f)
                                        {
                                            efficiency = 1.0f;
                                        }
                                        else
                                        {
                                            // A tap slash rewards closeness: efficiency is 1
                                            // within 0.5 and falls linearly to 0 at 1.5. For
                                            // example, Key 1.0 gives 0.5, so the return speed is
                                            // Lerp(2, 5, 0.5) = 3.5 times the incoming speed.
                                            efficiency = 1.0f - (Key - 0.5f) / 1.0f;
                                        }

                                        Vector3 tmp = Vector3.Normalize(MC.Forward);
                                        // The facing is flattened to the ground plane and
                                        // normalized again, so the deflected shot keeps its
                                        // height.
                                        tmp.Y = 0;
                                        tmp.Normalize();
                                        Velocity = tmp * scale * MathHelper.Lerp(2.0f, 5.0f, efficiency);
                                    }
                                    if (Actor.RealTimeSeconds - LastDeflectSound > 0.05f)
                                    {
                                        LastDeflectSound = Actor.RealTimeSeconds;
                                        XRoadGame.SoundManager.PlayOneShot("deflect");
                                    }
                                    Instigator = MC;
                                    Deflected = true;
                                    // Returning here skips the hit tests for this frame; they
                                    // start on the next Update.
                                    return;
                                }
                            }
                        }
                    }
                }
            }

            // Hit Actors
            if (Deflected)
            {
                foreach (Actor A in Actor.AllActors)
                {
                    if (A is Hostile && (A as Hostile).Alive)
                    {
                        // Hit radius and damage scale with efficiency, and each hit drains
                        // efficiency by dT. A tap-slashed shot at efficiency 1 keeps damaging for
                        // about one second of hits, while a hold-slashed one at 0.1 lasts a tenth
                        // of that.
                        if ((A as Hostile).TestHit(Location, Scale * 0.3f, GameData.ProjectileType.Laser, 375.0f * efficiency * dT, Instigator))
                        {
                            this.efficiency -= 1.0f * dT;
                        }
                    }

                    if (efficiency <= 0)
                    {
                        Active = false;
                    }
                }

                // Hit Bullets
                XRoadGame.BulletManager.DestroyCollidingBullets(this);
            }
        }
    }
}
