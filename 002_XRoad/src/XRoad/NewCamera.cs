/*
 * Drives a camera that orbits the main characters and eases toward a closer, lower and more
 * centred view as the game's time scale drops below 1, with a short wobble after Shake is called.
 * Each Update moves the distance, dive angle and look-at target a small fraction toward their
 * goals and then rebuilds the view matrix from them. The shake level is static, so one Shake call
 * affects whichever NewCamera updates next.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XRoad
{
    public class NewCamera : Camera
    {
        private float VDistance = 10f;
        private Vector3 ViewTarget = Vector3.Zero;
        /// <summary>
        /// Shake strength from 0 to 1, scaling the wobble added to both rotation angles.
        /// </summary>
        private static float ShakeFactor = 0;
        public static void Shake()
        {
            ShakeFactor = 1;
        }
        private static void UpdateShake()
        {
            if (ShakeFactor > 0)
            {
                // Decays by real frame time rather than scaled time, so starting from 1 the shake
                // fades out over about one second of RealdT even while the game is slowed.
                ShakeFactor -= Actor.RealdT;
                if (ShakeFactor < 0)
                {
                    ShakeFactor = 0;
                }
            }
        }
        public override void Update(float dT)
        {
            UpdateShake();
            bool OneOutOfTwo = false;
            bool Both = true;
            Matrix pv = View * Projection;
            foreach (Actor a in Actor.AllActors)
            {
                if (a is Hostile || a is MainCharacter)
                {
                    Vector3 ScreenPos = Vector3.Transform(a.Location, pv);
                    ScreenPos /= ScreenPos.Z;
                    OneOutOfTwo |= Math.Abs(ScreenPos.X) > 0.85 || Math.Abs(ScreenPos.Y) > 0.85;
                    Both &= Math.Abs(ScreenPos.X) < 0.7 && Math.Abs(ScreenPos.Y) < 0.7;
                }
            }
            // Lerp with 0.98 keeps 98% of the old value and moves 2% toward the goal each update;
            // the goal is 22.5 at time scale 1 and 20 at time scale 0.5.
            VDistance = MathHelper.Lerp(22.5f - (1 - Actor.Game.TimeScale) * 5, VDistance, 0.98f);
            fDistance = MathHelper.SmoothStep(fDistance, VDistance * 1.1f, 0.3f);
            Vector3 Center = Vector3.Zero;
            int NbMainChar = 0;
            foreach (MainCharacter c in Actor.MainChars)
            {
                if (c != null)
                {
                    Center += c.Location;
                    NbMainChar++;
                }
            }
            // With no main characters the centre stays at the origin instead of dividing by zero.
            if (NbMainChar != 0)
            {
                Center /= NbMainChar;
            }
            // The dive angle goal runs from 1.4 at time scale 1 down to 0.95 at time scale 0, such
            // as 1.175 at 0.5.
            fDiveAngle = MathHelper.Lerp(MathHelper.Lerp(1.4f, 0.95f, 1 - Actor.Game.TimeScale), fDiveAngle, 0.98f);
            // Yaw and pitch wobble at different frequencies (21 and 25) with an amplitude of 0.03
            // radians times ShakeFactor.
            Matrix PolRot = Matrix.CreateFromAxisAngle(Vector3.Up, fPolarAngle + ShakeFactor * .03f * (float)Math.Cos(Actor.RealTimeSeconds * 21));
            Matrix AzimRot = Matrix.CreateFromAxisAngle(Vector3.Right, fDiveAngle + ShakeFactor * .03f * (float)Math.Cos(Actor.RealTimeSeconds * 25));
            // At time scale 1 the centre term vanishes and only TargetOffset is aimed at; slowing
            // time pulls the target up to 20% of the way toward the characters.
            viewTarget = Vector3.Lerp(Center * 0.2f * (1 - Actor.Game.TimeScale) + TargetOffset, viewTarget, 0.98f);
            // Forward is tilted by the dive angle, turned by the polar angle, scaled by the
            // distance and offset from the target.
            viewPosition = Vector3.Transform(Vector3.Forward, AzimRot * PolRot) * fDistance + viewTarget;
            view = Matrix.CreateLookAt(viewPosition, viewTarget, Vector3.Up);
        }
    }
}
