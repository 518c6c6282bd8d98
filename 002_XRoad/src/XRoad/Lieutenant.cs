/*
 * Hostile enemy with a skinned model whose animation player supplies the weapon attachment points,
 * loops an idle pose and chains hit reactions. Bullet damage is halved, and slash and kick do
 * nothing. While its shield is up, a nearby projectile counts as a hit without reaching the base
 * test. On death it credits the killer, with the points doubled if it was stunned.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SkinnedModel;

using GameData;

namespace XRoad
{
    public class Lieutenant : Hostile
    {
        //indices of bones in which to attach weapons.
        static int[] SlotIndices = new int[] {3 * 4 - 1, 3 * 5 - 1, 3 * 5, 3 * 5 + 1};

        public override Matrix SlotLocations(int slot) { return animationPlayer.GetWorldTransforms()[SlotIndices[slot]]; }
        public override float MaxDesactivationTime { get { return 0; } }
        protected override int BaseScorePoint { get { return 300; } }

        protected override void Setup()
        {
            SetMesh(ModelManager.ModelID.Lieutenant);

            UniformScale = 0.089f;

            CollisionRadius = 0.7f;

            SkinningData SkinningData = Model3D.Tag as SkinningData;

            // If the model tag is not SkinningData, no animation player is created and no clip is
            // set up.
            if (SkinningData != null)
            {
                //hard coded clipping of animations.
                animationPlayer = new AnimationPlayer(SkinningData);
                // The clips are static, so they are cut once from the first instance's "Take 001"
                // with hard-coded bounds and then shared by every later Lieutenant.
                if (WaitAnim == null)
                {
                    AnimationClip AnimClip = SkinningData.AnimationClips["Take 001"];
                    WaitAnim = new AnimationClip(AnimClip, 10, 10);
                    HitStartAnim = new AnimationClip(AnimClip, 15, 30);
                    HitCycle1Anim = new AnimationClip(AnimClip, 30, 45);
                    HitCycle2Anim = new AnimationClip(AnimClip, 45, 60);
                    HitCycle3Anim = new AnimationClip(AnimClip, 60, 75);
                }
                CurrentAnim = WaitAnim;
                animationPlayer.LoopAnim(CurrentAnim);
            }
        }

        AnimationClip CurrentAnim;
        static AnimationClip WaitAnim;
        static AnimationClip HitStartAnim;
        static AnimationClip HitCycle1Anim;
        static AnimationClip HitCycle2Anim;
        static AnimationClip HitCycle3Anim;

        public override bool TestHit(Vector3 BulletLocation,
            float BulletRadius, ProjectileType Type, float Damage,
            MainCharacter Instigator)
        {
            if (ShieldIsUp)
            {
                Vector3 L = BulletLocation - Location;
                L.Y = 0;
                // Compares the squared horizontal distance with 1 plus the radius: a bullet 0.8
                // units away with radius 0.1 gives 0.64 < 1.1, so this returns true.
                if (L.LengthSquared() < 1 + BulletRadius)
                {
                    return true;
                }
            }
            return base.TestHit(BulletLocation, BulletRadius, Type, Damage, Instigator);
        }

        public override void Hurt(float Amount, ProjectileType Type, MainCharacter Instigator)
        {
            if (Type == ProjectileType.Bullet)
            {
                Amount *= 0.5f;
            }
            base.Hurt(Amount, Type, Instigator);
        }

        public override void Die(bool Nodelay, MainCharacter Instigator)
        {
            // Instigator must not be null. With ExtraScorePoint 50 and Stunned set, the killer
            // gets (300 + 50) * 2 = 700 points.
            XRoadGame.ScoreBoard.AddPoints(Instigator.Index, (300 + ExtraScorePoint) * (Stunned ? 2 : 1));
            base.Die(Nodelay, Instigator);
        }

        public override void Slash(MainCharacter Instigator)
        {
        }

        public override void Kick(MainCharacter Instigator)
        {
        }

        protected override void PlayHurtAnim()
        {
            AnimationClip OneShotClip = animationPlayer.OneShotClip;

            // Each hit advances the chain start, cycle 1, cycle 2, cycle 3, then back to cycle 1.
            // Any other one-shot clip, or none, restarts the chain at HitStartAnim.
            if (OneShotClip == HitStartAnim) animationPlayer.PlayOneShotAnim(HitCycle1Anim, 0f);
            else if (OneShotClip == HitCycle1Anim) animationPlayer.PlayOneShotAnim(HitCycle2Anim, 0f);
            else if (OneShotClip == HitCycle2Anim) animationPlayer.PlayOneShotAnim(HitCycle3Anim, 0f);
            else if (OneShotClip == HitCycle3Anim) animationPlayer.PlayOneShotAnim(HitCycle1Anim, 0f);
            else animationPlayer.PlayOneShotAnim(HitStartAnim, 0f);
        }
    }
}
