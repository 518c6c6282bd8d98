/*
 * Drives one player-controlled character. Each Update reads the pad and turns taps into deflect,
 * parry, slash or kick one-shot animations. It then runs the movement controller, calls whichever
 * behavior delegate is current (the main loop or one of two lock modes) and tweens to the clip
 * that behavior picked. The main loop scans every actor for the nearest hostile in front, decides
 * melee range, and on a held A or B switches to a slow-motion lock that marks hostiles and acts on
 * them when the button is released. IsDeflectingLaser, IsDeflectingRocket and TestDamages answer
 * incoming attacks. Because CONTROL_Distance runs before the behavior, it sees the NearestHostile
 * and Melee values from the previous update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameData;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SkinnedModel;
using XRoad;

namespace XRoad
{
    public class MainCharacter:Actor
    {       
        /// <summary>
        /// Base ground speed in units per second. It is also the value the dash ramps up from and
        /// back down to.
        /// </summary>
        const float WalkSpeed = 4.3f;
        /// <summary>
        /// Peak dash speed reached at the end of the attack phase.
        /// </summary>
        const float DashSpeed = 15.0f;
        /// <summary>
        /// Minimum seconds between two dash starts, measured from LastStartDash. Presses that come
        /// sooner are ignored.
        /// </summary>
        const float DashMinimalPeriod = .3f;

        /// <summary>
        /// Dash ramp-up time. It is also reused as the blend time for the hurt, lock-start and
        /// lock-release one-shots.
        /// </summary>
        const float DashAttackLength = .1f;
        /// <summary>
        /// Zero, so the constant-speed phase of the dash is skipped entirely.
        /// </summary>
        const float DashSustainLength = 0f;
        /// <summary>
        /// Dash ramp-down time. CONTROL_Distance also reuses its value .2 as the per-update slerp
        /// fraction when turning the character.
        /// </summary>
        const float DashReleaseLength = .2f;

        /// <summary>
        /// Range used to find NearestHostile and the length of the lock beam drawn while aiming.
        /// </summary>
        const float SightRadius = 25.0f;
        const float PeripheralVision = .5f;

      
        /// <summary>
        /// Dead zone on stick magnitude. Direction vectors shorter than this neither move nor turn
        /// the character.
        /// </summary>
        const float ThumbStickThreshold = .3f;

        /// <summary>
        /// Closest alive hostile in front, rebuilt by every BEHAVIOR_MainLoop call.
        /// CONTROL_Distance reads it the next update to face that hostile while rooted.
        /// </summary>
        Hostile NearestHostile=null;

        /// <summary>
        /// True while a sword tap counts as a deflection: for the first .45 s after
        /// DeflectSwordAnimStartTime while DeflectSwordAnim is the one-shot, or for the whole
        /// duration of any slash clip.
        /// </summary>
        bool DeflectSwordEfficient
        {
            get
            {
                float t = RealTimeSeconds - DeflectSwordAnimStartTime;
                var currentClip = animationPlayer.OneShotClip;
                return
                    (currentClip == DeflectSwordAnim && t >= 0f && t < .45f)
                    ||
                    (currentClip == SlashStartAnim)
                    ||
                    (currentClip == SlashCycle1Anim)
                    ||
                    (currentClip == SlashCycle2Anim)
                    ||
                    (currentClip == SlashCycle3Anim)
                    ||
                    (currentClip == SlashCycle4Anim)
                    ||
                    (currentClip == SlashCycle5Anim);
                    
            }

        }
        /// <summary>
        /// A held A button (over .5 s, see Update) also deflects lasers, with no time limit.
        /// </summary>
        bool DeflectSwordHold
        {
            get
            {
                return ButtonAIsHeld;
            }

        }
        /// <summary>
        /// Rocket parry window: only the first .45 s of ParryRocketStartAnim. The later parry cycle
        /// clips do not count.
        /// </summary>
        bool DeflectRocketEfficient
        {
            get
            {
                float t =RealTimeSeconds- DeflectRocketAnimStartTime;
                var currentClip=animationPlayer.OneShotClip;
                return  (currentClip == ParryRocketStartAnim &&
                        t >= 0f && t < .45f);
            }
        }

        
        /// <summary>
        /// Results returned by the two deflection queries.
        /// </summary>
        public enum DEFLECT { None, TapSlash, HoldSlash, TapKick, HoldKick };


        /// <summary>
        /// Set by BEHAVIOR_MainLoop when the nearest hostile has its shield down and is within
        /// interaction range. Update reads it the following frame to route A/B into combos instead
        /// of deflects.
        /// </summary>
        bool Melee = false;
        /// <summary>
        /// True while a lock behavior is active. It blocks movement through CanMove.
        /// </summary>
        public bool Locking = false;
        /// <summary>
        /// Single hostile targeted by the kick lock. It is replaced, never accumulated.
        /// </summary>
        Actor LockedKick = null;
        /// <summary>
        /// Hostiles gathered by the slash lock, without duplicates, until A is released.
        /// </summary>
        LinkedList<Actor> LockedSlash = new LinkedList<Actor>();
        
        /// <summary>
        /// Speed fed to movement. CONTROL_Distance rewrites it each update from the dash curve; the
        /// strafe branch uses whatever value was last set.
        /// </summary>
        float CurrentSpeed=0f;
        float LastStartDash=0f;
        /// <summary>
        /// Recomputed each Update. False while hurt, while A or B is held, during LockRelease or
        /// while Locking.
        /// </summary>
        bool CanMove = true;
        bool Dashing = false;


        SkinnedModel.AnimationClip WaitAnim;
        SkinnedModel.AnimationClip WalkAnim;
        SkinnedModel.AnimationClip DashAnim;
        SkinnedModel.AnimationClip ParryRocketStartAnim;
        SkinnedModel.AnimationClip ParryRocketCycle1Anim;
        SkinnedModel.AnimationClip ParryRocketCycle2Anim;
        SkinnedModel.AnimationClip SlashStartAnim;
        SkinnedModel.AnimationClip SlashCycle1Anim;
        SkinnedModel.AnimationClip SlashCycle2Anim;
        SkinnedModel.AnimationClip SlashCycle3Anim;
        SkinnedModel.AnimationClip SlashCycle4Anim;
        SkinnedModel.AnimationClip SlashCycle5Anim;
        SkinnedModel.AnimationClip KickStartAnim;
        SkinnedModel.AnimationClip KickCycle1Anim;
        SkinnedModel.AnimationClip KickCycle2Anim;
        SkinnedModel.AnimationClip KickCycle3Anim;
        SkinnedModel.AnimationClip DeflectSwordAnim;
        SkinnedModel.AnimationClip DeflectSwordHoldAnim;
        SkinnedModel.AnimationClip LockStart;
        SkinnedModel.AnimationClip LockCycle;
        SkinnedModel.AnimationClip LockRelease;
        SkinnedModel.AnimationClip ForwardLeftAnim;
        SkinnedModel.AnimationClip ForwardRightAnim;
        SkinnedModel.AnimationClip LeftAnim;
        SkinnedModel.AnimationClip RightAnim;
        SkinnedModel.AnimationClip BackwardLeftAnim;
        SkinnedModel.AnimationClip BackwardRightAnim;
        SkinnedModel.AnimationClip BackwardAnim;
        SkinnedModel.AnimationClip PafAnim;

        /// <summary>
        /// Clip the behavior wants this update. Update tweens to it at the end.
        /// </summary>
        SkinnedModel.AnimationClip CurrentAnim;
        /// <summary>
        /// Locomotion clip chosen by CONTROL_Distance. Behaviors fall back to it when they have
        /// nothing more specific.
        /// </summary>
        SkinnedModel.AnimationClip MoveAnim;
        
        /// <summary>
        /// Set only after a button has been down for over .5 s since its press. It is cleared at
        /// the start of every Update.
        /// </summary>
        bool ButtonAIsHeld=false;
        bool ButtonBIsHeld=false;

        /// <summary>
        /// Press timestamps for the hold test. TestDamages and NoHoldButtons reset them so a
        /// current hold must start its .5 s over.
        /// </summary>
        float HoldButtonAStartTime=0f;
        float HoldButtonBStartTime=0f;

        /// <summary>
        /// A or B pressed in melee range, buffered so the combo step still fires after a hurt clip
        /// ends. The flags stay set while PafAnim blocks input handling.
        /// </summary>
        bool StoredSlash=false;
        bool StoredKick=false;

        /// <summary>
        /// Start times of the sword and rocket deflect clips, read by the efficiency windows above.
        /// </summary>
        float DeflectSwordAnimStartTime = 0f;
        float DeflectRocketAnimStartTime = 0f;

        public PlayerPad Pad;
        
        public int Index;
        /// <summary>
        /// Seconds of damage immunity after a hit, measured against TimeSeconds.
        /// </summary>
        const float InvulnerabilityDuration = 3f;
        public int Hitpoints = 4;


        /// <summary>
        /// Previous drawn position, used by Draw to estimate the smoothed speed.
        /// </summary>
        Vector3 LastLocation;
        float speed;

        /// <summary>
        /// Starts at 0, so IsInvulnerable is also true for the first 3 seconds of TimeSeconds.
        /// </summary>
        float InvulnerabilityStartTime;
 

        /// <summary>
        /// Binds the character to the pad with the same index and queues it for addition to the
        /// actor list before loading its mesh and clips.
        /// </summary>
        public MainCharacter(int index):base()
        {
            Index = index;
            Pad=InputManager.PlayerPads[index];
            Actor.ActorsToBeAdded.Add(this);
            Setup();
        }

        /// <summary>
        /// Picks the mesh by player index (1 gets Yana, any other index Xana). When the model
        /// carries SkinningData, it cuts every named clip out of the one take "Take 001" and starts
        /// looping the wait clip. Finally it sets scale, collision radius and the initial behavior.
        /// </summary>
        protected override void Setup()
        {
            if (Index == 1)
            {
                SetMesh(ModelManager.ModelID.Yana);
            }
            else
            {
                SetMesh(ModelManager.ModelID.Xana);
            }

            // load animation
            var skinningData = Model3D.Tag as SkinningData;
            if (skinningData != null)
            {
                // All clips below are sub-ranges of the same source take. Several use equal
                // bounds.
                this.animationPlayer = new AnimationPlayer(skinningData);
                SkinnedModel.AnimationClip Take001 = skinningData.AnimationClips["Take 001"];
                WaitAnim = new SkinnedModel.AnimationClip(Take001, 2, 60);
                WalkAnim = new SkinnedModel.AnimationClip(Take001, 62, 94);
                DashAnim = new SkinnedModel.AnimationClip(Take001, 98, 98);
                DeflectSwordAnim = new SkinnedModel.AnimationClip(Take001, 210, 231);
                DeflectSwordHoldAnim = new SkinnedModel.AnimationClip(Take001, 158, 158);
                ParryRocketStartAnim = new SkinnedModel.AnimationClip(Take001, 120, 130);
                ParryRocketCycle1Anim = new SkinnedModel.AnimationClip(Take001, 130, 137);
                ParryRocketCycle2Anim = new SkinnedModel.AnimationClip(Take001, 137, 144);
                SlashStartAnim = new SkinnedModel.AnimationClip(Take001, 255, 274);
                SlashCycle1Anim = new SkinnedModel.AnimationClip(Take001, 275, 289);
                SlashCycle2Anim = new SkinnedModel.AnimationClip(Take001, 290, 304);
                SlashCycle3Anim = new SkinnedModel.AnimationClip(Take001, 305, 319);
                SlashCycle4Anim = new SkinnedModel.AnimationClip(Take001, 320, 334);
                SlashCycle5Anim = new SkinnedModel.AnimationClip(Take001, 335, 349);
                KickStartAnim = new SkinnedModel.AnimationClip(Take001, 430, 450);
                KickCycle1Anim = new SkinnedModel.AnimationClip(Take001, 450, 465);
                KickCycle2Anim = new SkinnedModel.AnimationClip(Take001, 465, 480);
                KickCycle3Anim = new SkinnedModel.AnimationClip(Take001, 480, 495);
                LockStart = new SkinnedModel.AnimationClip(Take001, 355, 385);
                LockCycle = new SkinnedModel.AnimationClip(Take001, 385, 385);
                LockRelease = new SkinnedModel.AnimationClip(Take001, 385, 427);

                ForwardLeftAnim = new SkinnedModel.AnimationClip(Take001, 505, 505);
                LeftAnim = new SkinnedModel.AnimationClip(Take001, 510, 510);
                BackwardLeftAnim = new SkinnedModel.AnimationClip(Take001, 515, 515);
                BackwardAnim = new SkinnedModel.AnimationClip(Take001, 520, 520);
                BackwardRightAnim = new SkinnedModel.AnimationClip(Take001, 525, 525);
                RightAnim = new SkinnedModel.AnimationClip(Take001, 530, 530);
                ForwardRightAnim = new SkinnedModel.AnimationClip(Take001, 535, 535);
                
                PafAnim = new SkinnedModel.AnimationClip(Take001, 545, 555);
                
                // CurrentAnim and MoveAnim both start on the wait clip, so the first tween has a
                // valid target.
                CurrentAnim = WaitAnim;
                MoveAnim = WaitAnim;
                animationPlayer.LoopAnim(WaitAnim);
            }

            float meshScale = Model3D.Meshes[0].BoundingSphere.Radius;
            UniformScale = 0.089f;
            CollisionRadius = 0.7f;
            // Behaviors are swapped by reassigning this delegate. Update calls it once per frame.
            CurrentBehavior = BEHAVIOR_MainLoop;
            Locking = false;
        }

        /// <summary>
        /// Updates a smoothed speed estimate and tints the character while invulnerable, then
        /// draws.
        /// </summary>
        public override void Draw()
        {
            // Moves 5% of the way toward this frame's instantaneous speed. For example, 0 smoothed
            // and 10 instantaneous gives 0.5.
            speed = MathHelper.Lerp(speed, (LastLocation - Location).Length() / RealdT, 0.05f);
            LastLocation = Location;

            if (IsInvulnerable)
            {
                // The tint flips every 1/30 s. At InvulnerabilityTime 0.05 the value is (int)1.5 =
                // 1, which is odd, so the character is white; at 0.07 it is (int)2.1 = 2, so dark
                // orange.
                DiffuseColor =
                    ((int)(InvulnerabilityTime * 30f) % 2 == 0) ? Color.DarkOrange : Color.White;
            }


            base.Draw();
        }

        /// <summary>
        /// Restores full hitpoints and moves the character back to the origin on the ground plane.
        /// Invulnerability and behavior state are left as they are.
        /// </summary>
        public void Reset()
        {
            Hitpoints = 4;
            Location.X = 0f;
            Location.Z = 0f;

        }

        /// <summary>
        /// Game-time seconds since the last hit.
        /// </summary>
        float InvulnerabilityTime
        {
            get
            {
                return TimeSeconds - InvulnerabilityStartTime;
            }
        }

        bool IsInvulnerable
        {
            get
            {
                return InvulnerabilityTime < InvulnerabilityDuration;
            }
        }

        /// <summary>
        /// Applies one hit unless still inside the invulnerability window. A hit notifies the pad,
        /// plays the hurt clip (which freezes input handling in Update), restarts both hold timers,
        /// costs one hitpoint and restarts invulnerability.
        /// </summary>
        public void TestDamages()
        {
            if (!IsInvulnerable)
            {
                Pad.MainCharacterHurt();
                animationPlayer.PlayOneShotAnim(PafAnim,DashAttackLength);
                HoldButtonAStartTime = RealTimeSeconds;
                HoldButtonBStartTime = RealTimeSeconds;

                Hitpoints--;
                
                InvulnerabilityStartTime = TimeSeconds;

                // At zero hitpoints the player slot is cleared before Destroy. The game-over
                // screen is added only once both slots are empty, so a lone survivor keeps
                // playing.
                if (Hitpoints <= 0)
                {
                    Actor.MainChars[Index] = null;
                    
                    this.Destroy();
                    if ((Actor.MainChars[0] == null) && (Actor.MainChars[1] == null))
                    {
                        XRoadGame.ScreenManager.AddScreen(new GameOverScreen());
                    }
                }
            }
        }

        /// <summary>
        /// Restarts both hold timers so any button currently down must be held another .5 s before
        /// counting as held.
        /// </summary>
        public void NoHoldButtons()
        {
            HoldButtonAStartTime = RealTimeSeconds;
            HoldButtonBStartTime = RealTimeSeconds;
        }

        /// <summary>
        /// Per-frame order matters: input flags first, then the one-shot animation choices, then
        /// held and movement flags, then CONTROL_Distance, then the behavior, then the tween to
        /// CurrentAnim.
        /// </summary>
        public override void Update()
        {
            base.Update();
            // The invulnerability tint is applied in Draw, after this reset.
            DiffuseColor = Color.White;
            ButtonAIsHeld = false;
            ButtonBIsHeld = false;

            // A fresh press starts the hold timer. In melee range it is also buffered as a combo
            // request.
            if (Pad.JustPressed.A)
            {
                HoldButtonAStartTime = RealTimeSeconds;
                if (Melee)
                {
                    StoredSlash = true;
                }
            }
            if (Pad.JustPressed.B)
            {
                HoldButtonBStartTime = RealTimeSeconds;
                if (Melee)
                {
                    StoredKick = true;
                }
            }

            var currentClip = animationPlayer.OneShotClip;
            // While the hurt clip plays, presses are neither acted on nor cleared, and the
            // character cannot move.
            if (currentClip == PafAnim)
            {
                // do nothing, still paf
                ButtonAIsHeld = false;
                ButtonBIsHeld = false;
                CanMove = false;
            }
                
                
            else
            {
                // StoredSlash lets a press buffered during the hurt clip fire once that clip is
                // over.
                if (Pad.JustPressed.A||StoredSlash)
                {

                    // Out of melee, a tap starts a sword deflect only when no other one-shot is
                    // running, and stamps the deflect window start.
                    if (!Melee)
                    {
                        if (!animationPlayer.PlayingOneShot)
                        {
                            XRoadGame.SoundManager.PlayOneShot("shing");
                            animationPlayer.PlayOneShotAnim(DeflectSwordAnim, 0f);
                            DeflectSwordAnimStartTime = RealTimeSeconds;
                        }
                        
                        
                    }
                    else
                    {
                        XRoadGame.SoundManager.PlayOneShot("shing");
                        


                        // The melee slash chain interrupts the running clip: start, then cycles 1
                        // to 5, then back to 1. Any other current clip restarts the chain with
                        // SlashStartAnim.
                        if (currentClip == SlashStartAnim)
                        {
                            animationPlayer.PlayOneShotInterruptAnim(SlashCycle1Anim, 0f);
                        }
                        else if (currentClip == SlashCycle1Anim)
                        {
                            animationPlayer.PlayOneShotInterruptAnim(SlashCycle2Anim, 0f);
                        }
                        else if (currentClip == SlashCycle2Anim)
                        {
                            animationPlayer.PlayOneShotInterruptAnim(SlashCycle3Anim, 0f);
                        }
                        else if (currentClip == SlashCycle3Anim)
                        {
                            animationPlayer.PlayOneShotInterruptAnim(SlashCycle4Anim, 0f);
                        }
                        else if (currentClip == SlashCycle4Anim)
                        {
                            animationPlayer.PlayOneShotInterruptAnim(SlashCycle5Anim, 0f);
                        }
                        else if (currentClip == SlashCycle5Anim)
                        {
                            animationPlayer.PlayOneShotInterruptAnim(SlashCycle1Anim, 0f);
                        }
                        else
                        {
                            animationPlayer.PlayOneShotAnim(SlashStartAnim, 0f);
                        }
                    }
                    StoredSlash = false;

                }
                if (Pad.JustPressed.B||StoredKick)
                {
                    // Out of melee, B starts or advances the rocket parry (start, 1, 2, 1, ...)
                    // only when no one-shot is running. The parry window timestamp is restamped on
                    // each step.
                    if (!Melee)
                    {
                        if (!animationPlayer.PlayingOneShot)
                        {
                            XRoadGame.SoundManager.PlayOneShot("epee");
                            if (currentClip == ParryRocketStartAnim)
                            {
                                animationPlayer.PlayOneShotAnim(ParryRocketCycle1Anim, 0f);
                            }
                            else if (currentClip == ParryRocketCycle1Anim)
                            {
                                animationPlayer.PlayOneShotAnim(ParryRocketCycle2Anim, 0f);
                            }
                            else if (currentClip == ParryRocketCycle2Anim)
                            {
                                animationPlayer.PlayOneShotAnim(ParryRocketCycle1Anim, 0f);
                            }
                            else
                            {
                                animationPlayer.PlayOneShotAnim(ParryRocketStartAnim, 0f);
                            }
                            DeflectRocketAnimStartTime=RealTimeSeconds;
                        }

                        
                    }
                    else
                    {
                        XRoadGame.SoundManager.PlayOneShot("epee");
                        // The melee kick chain: start, cycles 1 to 3, then back to 1. Any other
                        // clip restarts it.
                        if (currentClip == KickStartAnim)
                        {
                            animationPlayer.PlayOneShotInterruptAnim(KickCycle1Anim, 0f);
                        }
                        else if (currentClip == KickCycle1Anim)
                        {
                            animationPlayer.PlayOneShotInterruptAnim(KickCycle2Anim, 0f);
                        }
                        else if (currentClip == KickCycle2Anim)
                        {
                            animationPlayer.PlayOneShotInterruptAnim(KickCycle3Anim, 0f);
                        }
                        else if (currentClip == KickCycle3Anim)
                        {
                            animationPlayer.PlayOneShotInterruptAnim(KickCycle1Anim, 0f);
                        }
                        else
                        {
                            animationPlayer.PlayOneShotAnim(KickStartAnim, 0f);
                        }
                    }
                    StoredKick = false;
                }

                // A hold counts only after .5 s. For example, pressed at 10.0 s, it is first held
                // on an update past 10.5 s.
                ButtonAIsHeld = 
                    Pad.Pressed.A &&
                    (RealTimeSeconds - HoldButtonAStartTime > .5f);
                ButtonBIsHeld = 
                    Pad.Pressed.B &&
                    (RealTimeSeconds - HoldButtonBStartTime > .5f);



                // The hurt case sets CanMove false in the branch above, so every blocking
                // condition ends up here or there.
                CanMove = !ButtonAIsHeld && !ButtonBIsHeld && currentClip != LockRelease && !Locking;
            }

            

            CONTROL_Distance();

            

            // Runs BEHAVIOR_MainLoop or one of the lock behaviors, which set CurrentAnim for the
            // tween below.
            CurrentBehavior();
               
            animationPlayer.TweenToClip(CurrentAnim);
        }

        /// <summary>
        /// Kick-lock mode, entered from BEHAVIOR_MainLoop with B held. It does nothing until the
        /// lock-start clip ends. While B stays held it draws an aiming beam and retargets to any
        /// hostile almost straight ahead. On release it hurls every alive compressed hostile within
        /// 2 units at the locked one, then returns to the main loop.
        /// </summary>
        public void BEHAVIOR_LockKick()
        {
            if (animationPlayer.OneShotClip == LockStart)
            {
                return;
            }
            if (ButtonBIsHeld)
            {
                
                BeamManager.AddBeamFromDelta(Location+Vector3.Up, Forward * SightRadius,new Color(255,128,128));
                foreach (Actor actor in AllActors)
                {
                    Hostile hostile = actor as Hostile;
                    if (hostile != null)
                    {
                        Vector3 diff = hostile.Location - Location;
                        float distance = diff.Y = 0f;
                        diff.Length();
                        diff.Normalize();                        
                        if (!hostile.Alive||hostile.IsActive)
                        {
                            float facing = Vector3.Dot(Forward, diff);
                            // A dot above .995 accepts only hostiles almost dead ahead. If several
                            // qualify, the one latest in AllActors wins and earlier ones are
                            // unlocked.
                            if (facing > .995f)
                            {
                                if (LockedKick == null)
                                {
                                    LockedKick = hostile;
                                    hostile.Locked = true;
                                }
                                else if (LockedKick != hostile)
                                {
                                    LockedKick.Locked = false;
                                    LockedKick = hostile;
                                    hostile.Locked = true;
                                }
                                // Locker index and type are rewritten on every qualifying update,
                                // even when the target is unchanged.
                                hostile.LockerIndex = Index;
                                hostile.LockType = ProjectileType.Kick;
                            }
                        }
                    }
                }
            }
            else
            {
                // Hostiles are hurled only if a target was locked. Releasing without a target just
                // ends the lock.
                if (LockedKick != null)
                {
                    LockedKick.Locked = false;
                    foreach (Actor actor in AllActors)
                    {
                        Hostile hostile=actor as Hostile;
                        if ((hostile != null) && hostile.Alive)
                        {
                            Vector3 diff = hostile.Location - Location;
                            diff.Y = 0f;
                            float distance = diff.Length();
                            
                            if (hostile.IsCompressed && distance < 2f)
                            {
                                hostile.Hurled(LockedKick,this);
                                
                            }
                        }
                    }
                }
                // Leaving the lock: clear the target, restore the main loop, play the release clip
                // (which blocks movement until it ends) and end slow motion.
                LockedKick = null; 
                Locking = false;
                CurrentBehavior = BEHAVIOR_MainLoop;

                animationPlayer.PlayOneShotAnim(LockRelease, DashAttackLength);

                Game.SlowMode = false;
            }
            CurrentAnim =
                    ButtonBIsHeld ? LockCycle : MoveAnim;
        }

        /// <summary>
        /// Slash-lock mode, entered from BEHAVIOR_MainLoop with A held. It waits for the lock-start
        /// clip to end. While A is held it keeps adding every hostile almost straight ahead to
        /// LockedSlash. On release it unlocks them all and disperses fragments over those still
        /// active, then returns to the main loop.
        /// </summary>
        public void BEHAVIOR_LockSlash()
        {
            if (animationPlayer.OneShotClip == LockStart)
            {
                return;
            }
            if (ButtonAIsHeld)
            {
                
                BeamManager.AddBeamFromDelta(Location + Vector3.Up, Forward * SightRadius,Color.LightGreen);
                foreach (Actor actor in AllActors)
                {
                    Hostile hostile = actor as Hostile;
                    if (hostile != null)
                    {
                        
                        Vector3 diff = hostile.Location - Location;
                        float distance = diff.Y = 0f;
                        diff.Length();
                        diff.Normalize();                        
                        if (!hostile.Alive || hostile.IsActive)
                        {
                            float facing = Vector3.Dot(Forward, diff);
                            if (facing > .995f)
                            {
                                // Find keeps the list free of duplicates. A hostile already locked
                                // is not re-stamped.
                                LinkedListNode<Actor> hf = LockedSlash.Find(hostile);
                                if (hf == null)
                                {
                                    LockedSlash.AddLast(hostile);
                                    hostile.Locked = true;
                                    hostile.LockerIndex = Index;
                                    hostile.LockType = ProjectileType.Slash;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // create fragments on hostiles still BEAMed
                foreach (Actor LockedHostile in LockedSlash)
                {
                    // Every gathered hostile is unlocked before filtering, so ones dropped below
                    // are not left marked.
                    LockedHostile.Locked = false;

                }
                // Hostiles no longer active are pruned. Remove is a no-op for hostiles that were
                // never in the list.
                foreach (Actor actor in AllActors)
                {
                    Hostile hostile = actor as Hostile;
                    if ((hostile != null) && !hostile.IsActive)
                    {
                        LockedSlash.Remove(hostile);
                    }
                }
                // Disperse is called only when at least one locked hostile survived the pruning.
                if (LockedSlash.Count != 0)
                {
                    FragmentManager.Disperse(null, LockedSlash,this);
                }
                Locking = false;
                LockedSlash.Clear();
                CurrentBehavior = BEHAVIOR_MainLoop;

                animationPlayer.PlayOneShotAnim(LockRelease, DashAttackLength);

                Game.SlowMode = false;
            }
            CurrentAnim =
                    ButtonAIsHeld ? LockCycle : MoveAnim;
        }

        /// <summary>
        /// Default behavior. It finds the nearest hostile in front, pushes the character out of
        /// overlap with it, sets Melee and triggers kick or slash on it. It also switches into a
        /// lock mode when a button is held. It returns early while the lock-release clip plays, so
        /// no new lock can start and CurrentAnim keeps its previous value.
        /// </summary>
        void BEHAVIOR_MainLoop()
        {            
            if (ButtonAIsHeld)
            {
               
                // A held A cancels any running one-shot, such as a slash combo, before the lock
                // entry below.
                animationPlayer.StopOneShotAnim();
            }
            if (animationPlayer.OneShotClip == LockRelease)
            {
                return;
            }
            // Dot threshold for the nearest-hostile search, wider than the .995 used when locking.
            const float overlap = .7f;
            NearestHostile = null;

            // Starting at SightRadius means only hostiles closer than 25 units can become
            // NearestHostile.
            float Distance = SightRadius;
            bool LockKickPossible = false;
            foreach (Actor actor in AllActors)
            {
                Hostile hostile = actor as Hostile;
                if ((hostile != null) && hostile.Alive)
                {
                    Vector3 diff = hostile.Location - Location;
                    diff.Y = 0;
                    float distance = diff.Length();
                    
                    // A kick lock needs at least one alive compressed hostile within 2 units, in
                    // any direction.
                    if (!LockKickPossible && hostile.IsCompressed && (distance < 2f))
                    {
                        LockKickPossible = true;
                    }
                    float facing=Vector3.Dot(Forward,Vector3.Normalize(diff));
                    
                    if ((facing > overlap)&&(distance < Distance))
                    {
                        Distance = distance;
                        NearestHostile = hostile;
                    }
                }
            }

            
            
           
            Melee = false;
            if (NearestHostile != null)
            {
                float realCollisionRadius = CollisionRadius + NearestHostile.CollisionRadius;
                // On overlap the character is moved so its centre sits exactly the combined radius
                // from the hostile, along the line between them.
                if (Distance < realCollisionRadius)
                {
                    Vector3 diff = NearestHostile.Location - Location;
                    Location = NearestHostile.Location - Vector3.Normalize(diff) * (realCollisionRadius);
                }
                // A raised shield prevents melee entirely: Melee stays false and no kick or slash
                // is sent.
                if (!NearestHostile.ShieldIsUp)
                {
                    if (Distance < InteractionRadius + NearestHostile.CollisionRadius)
                    {
                        Melee = true;

                        if (Pad.JustPressed.B)
                        {
                            NearestHostile.Kick(this);
                            
                        }
                        if (Pad.JustPressed.A)
                        {
                            NearestHostile.Slash(this);
                        }
                    }
                }

                
            }
            // B opens the kick lock only when a compressed hostile is near. A opens the slash lock
            // unconditionally. When both are held, the slash assignment runs last and wins.
            if (LockKickPossible)
            {
                if (ButtonBIsHeld)
                {
                    animationPlayer.PlayOneShotInterruptAnim(LockStart, DashAttackLength/3f);
                    CurrentBehavior = BEHAVIOR_LockKick;
                    Locking = true;
                    Game.SlowMode = true;
                }
            }
            if (ButtonAIsHeld)
            {
                animationPlayer.PlayOneShotInterruptAnim(LockStart, DashAttackLength / 3f);
                CurrentBehavior = BEHAVIOR_LockSlash;
                Locking = true;
                Game.SlowMode = true;
            }
            
            
            // With A held, the hold-deflect pose is shown. Otherwise the locomotion clip is used.
            CurrentAnim =
                    ButtonAIsHeld ? DeflectSwordHoldAnim : MoveAnim;
        }

        /// <summary>
        /// Reports whether a laser at BulletLocation is deflected. It first requires the flattened
        /// direction to the bullet to have a dot with Forward of at least .5. A timed sword tap (or
        /// any slash) then wins over a long A hold.
        /// </summary>
        public DEFLECT IsDeflectingLaser(Vector3 BulletLocation)
        {
            Vector3 Normal = BulletLocation - Location;
            Normal.Y = 0;
            Normal.Normalize();
            
            if (Vector3.Dot(Normal, Forward) < .5f)
            {
                return DEFLECT.None;
            }

            if (DeflectSwordEfficient)
            {
                return DEFLECT.TapSlash;
            }

            if (DeflectSwordHold)
            {
                return DEFLECT.HoldSlash;
            }

            return DEFLECT.None;
        }
        /// <summary>
        /// Rocket counterpart: the same frontal test, then only the early parry window counts.
        /// Holding B gives no rocket deflection.
        /// </summary>
        public DEFLECT IsDeflectingRocket(Vector3 RocketLocation)
        {
            Vector3 Normal = RocketLocation - Location;
            Normal.Y = 0;
            Normal.Normalize();
            if (Vector3.Dot(Normal, Forward) < .5f)
            {
                return DEFLECT.None;
            }
            if (DeflectRocketEfficient)
            {
                return DEFLECT.TapKick;
            }
            return DEFLECT.None;
        }

        /// <summary>
        /// Movement controller. With the left shoulder held (and no dash running) the character
        /// strafes at half speed without turning, and a strafe clip is picked from the direction.
        /// Otherwise it handles dash start and speed curve, turns toward the stick, the nearest
        /// hostile or its current facing, and moves.
        /// </summary>
        void CONTROL_Distance()
        {

            if (Pad.Pressed.LeftShoulder&&!Dashing)
            {

                // Stick input is mapped into camera space, flattened, renormalized and rescaled by
                // the original stick magnitude, so partial tilt still gives a partial-length
                // vector.
                Vector3 dir = new Vector3(Pad.LeftThumbStickX, 0f, Pad.LeftThumbStickY);
                float ldir = dir.Length();

                Matrix matView = Camera.View;
                Vector3 viewForward = matView.Forward;
                Matrix rotateMatView = Camera.View;
                rotateMatView.Forward = viewForward;
                rotateMatView.Up = Vector3.Up;
                rotateMatView.Right = Vector3.Cross(Vector3.Up, viewForward);
                rotateMatView.Translation = Vector3.Zero;
                dir = Vector3.Transform(dir, rotateMatView);
                dir.Y = 0;
                dir.Normalize();
                dir *= ldir;

                if (!CanMove)
                {
                    dir = Vector3.Zero;
                }
                if (dir.Length() > ThumbStickThreshold)
                {
                    // Movement is applied along the negated direction. The angle below is measured
                    // on that negated, normalized vector.
                    dir = -dir;
                    Location += dir * .5f * CurrentSpeed * RealdT;
                    dir.Normalize();
                    // compute move direction ans back direction
                    // compute angle
                    
                    float cosAngle = Vector3.Dot(dir, Forward);
                    float sinAngle = Vector3.Cross(dir, Forward).Y;
                    // Signed angle between the move direction and Forward, from -pi to pi.
                    float t = (float)Math.Atan2(sinAngle, cosAngle);
                    // t from -pi to pi
                    int i = (int)((t + 3.92f) * 8f / 6.28f)-1;

                    // The angle is split into 8 buckets. For example, t=0 gives
                    // (int)(3.92*8/6.28)-1 = 4-1 = 3, which falls to the wait clip. t=pi/2 gives
                    // (int)6.99-1 = 5, RightAnim. t=-pi/2 gives (int)2.99-1 = 1, LeftAnim. t=pi
                    // gives (int)8.99-1 = 7, BackwardAnim.
                    switch (i)
                    {
                        case 0:
                            MoveAnim = BackwardLeftAnim;
                            break;
                        case 1:
                            MoveAnim = LeftAnim;
                            break;
                        case 2:
                            MoveAnim = ForwardLeftAnim;
                            break;
                        case 4:
                            MoveAnim = ForwardRightAnim;
                            break;
                        case 5:
                            MoveAnim = RightAnim;
                            break;
                        case 6:
                            MoveAnim = BackwardRightAnim;
                            break;
                        case 7:
                            MoveAnim = BackwardAnim;
                            break;
                        default:
                            MoveAnim = WaitAnim;
                            break;    
                    }
                    
                }
                else
                {
                    MoveAnim = WaitAnim;
                }
            }
            else
            {
                // not sniperring
                
                if(!Dashing&&CanMove)
                {
                    // A dash starts on a fresh Y or right-shoulder press, only when free to move,
                    // not already dashing, and more than .3 s after the previous dash start.
                    if (Pad.JustPressed.Y||Pad.JustPressed.RightShoulder)
                    {
                        if (RealTimeSeconds - LastStartDash > DashMinimalPeriod)
                        {
                            Dashing = true;
                            LastStartDash = RealTimeSeconds;
                        }
                    }
                }
                if (Dashing)
                {
                    // Dash speed curve: ramp 4.3 to 15 over 0.1 s, no sustain, ramp back over 0.2
                    // s, then stop. For example, at t=0.05 the speed is Lerp(4.3,15,0.5) = 9.65.
                    // At t=0.2 the release phase is at 0.1/0.2, so again 9.65. From t=0.3 on, the
                    // dash ends.
                    float t = RealTimeSeconds - LastStartDash;

                    if (t < DashAttackLength)
                    {
                        CurrentSpeed = MathHelper.Lerp(WalkSpeed, DashSpeed, t / DashAttackLength);
                    }
                    else
                    {
                        t -= DashAttackLength;
                        if (t < DashSustainLength)
                        {
                            CurrentSpeed = DashSpeed;
                        }
                        else
                        {
                            t -= DashSustainLength;
                            if (t < DashReleaseLength)
                            {
                                CurrentSpeed = MathHelper.Lerp(DashSpeed, WalkSpeed, t / DashReleaseLength);
                            }
                            else
                            {
                                Dashing = false;
                                CurrentSpeed = WalkSpeed;
                            }
                        }
                            
                    }
                }
                else
                {
                    CurrentSpeed = WalkSpeed;
                }
                // Snapshot of the dash state for this update's rotation and clip choice.
                bool isDashing = Dashing;

                Vector3 dir = new Vector3(Pad.LeftThumbStickX, 0f, Pad.LeftThumbStickY);
                float ldir = dir.Length();

                Matrix matView = Camera.View;
                Vector3 viewForward = matView.Forward;
                Matrix rotateMatView = Camera.View;
                rotateMatView.Forward = viewForward;
                rotateMatView.Up = Vector3.Up;
                rotateMatView.Left = Vector3.Cross(Vector3.Up, viewForward);
                rotateMatView.Translation = Vector3.Zero;
                dir = Vector3.Transform(dir, rotateMatView);
                dir.Y = 0;
                // An idle stick stays zero: normalized, it would be NaN and fail every test below.
                if (ldir > 0f)
                    dir.Normalize();
                dir *= ldir;
                Vector3 rotationDirection=new Vector3();
                bool faceBack = isDashing;

                // While dashing, or while rooted with the stick idle, the character turns toward
                // the nearest hostile (rooted only) or keeps its facing. Dashing also forces dir
                // to Forward so it moves even with no stick input. Both paths negate the direction
                // and mark it as facing back.
                if (isDashing||(!CanMove&&dir.Length()<ThumbStickThreshold))
                {
                    if (!isDashing && (NearestHostile != null))
                    {
                        rotationDirection = NearestHostile.Location - Location;
                        rotationDirection.Y = 0;
                        rotationDirection.Normalize();
                    }
                    else
                    {
                        rotationDirection = Forward;
                        dir = rotationDirection;
                    }
                    rotationDirection = -rotationDirection;
                    faceBack = true;
                }
                else
                {
                    rotationDirection = dir;
                    rotationDirection.Y = 0;
                }
                if (rotationDirection.Length() > ThumbStickThreshold)
                {
                    rotationDirection.Normalize();
                    Vector3 up = Vector3.Up;
                    Vector3 left = Vector3.Cross(up, rotationDirection);
                    Matrix finalMatrix = Matrix.Identity;
                    finalMatrix.Forward = rotationDirection;
                    finalMatrix.Up = up;
                    finalMatrix.Left = left;
                    // The turn target is built as a basis from the direction. It is inverted only
                    // in the normal, non-face-back case.
                    if (!faceBack)
                    {
                        
                        finalMatrix = Matrix.Invert(finalMatrix);
                    }
                    Quaternion qto = Quaternion.CreateFromRotationMatrix(finalMatrix);
                    Quaternion qfrom = Quaternion.CreateFromRotationMatrix(Rotation);
                    // Turns 20% of the remaining way each update, so facing eases toward the
                    // target instead of snapping.
                    Quaternion qfinal = Quaternion.Slerp(qfrom, qto, DashReleaseLength);
                    qfinal.Normalize();
                    Rotation = Matrix.CreateFromQuaternion(qfinal);
                }
                // A rooted character may still turn (above) but never translates.
                if (!CanMove)
                {
                    dir = Vector3.Zero;
                }
                if (dir.Length() > ThumbStickThreshold)
                {
                    
                    MoveAnim = (isDashing) ?
                        DashAnim : WalkAnim;
                    
                    // The rotation vector is converted back to a world move by flipping Z, and
                    // also X when it was negated for face-back.
                    rotationDirection.Z = -rotationDirection.Z;
                    if (faceBack)
                    {
                        rotationDirection.X = -rotationDirection.X;
                    }
                    Location += rotationDirection * CurrentSpeed * RealdT;
                }
                else
                {
                    MoveAnim = WaitAnim;                    
                }
            }

            // Keeps the character on the ground plane whatever movement produced.
            Location.Y = 0f;
            
        }
    }
}
