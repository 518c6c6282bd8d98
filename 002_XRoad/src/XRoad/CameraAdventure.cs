/*
 * Drives an orbit camera around the first main character from that player's pad. The right stick
 * turns the camera around the vertical axis and tilts it, and the triggers change its distance.
 * Each Update rebuilds the view matrix looking at a point one unit above the character. The angle
 * and distance fields belong to the Camera base and carry over between updates.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XRoad
{
    public class CameraAdventure : Camera
    {
        private const float CamPolarAngleRotationSpeed = 2.5f;
        private const float CamDiveAngleRotationSpeed = 1.0f;
        private const float CamDiveAngleMax = 1.57f;
        private const float CamDiveAngleMin = -1.57f;
        private const float CamLinearSpeed = 12.0f;
        private const float CamDistanceMax = 50.0f;
        private const float CamDistanceMin = 1.0f;

        #region MainCharacter
        protected MainCharacter mainCharacter;
        public MainCharacter MainCharacter
        {
            get { return mainCharacter; }
            set { mainCharacter = value; }
        }
        #endregion

        public CameraAdventure()
        {
            TargetOffset = new Vector3(0.0f, 1.0f, 0.0f);
        }

        public override void Update(float dT)
        {
            // Re-reads slot 0 of Actor.MainChars every frame, so the camera follows whoever is
            // there; when it is null the previous view is kept.
            MainCharacter = Actor.MainChars[0];

            if (MainCharacter != null)
            {
                fPolarAngle -= MainCharacter.Pad.RightThumbStickX * CamPolarAngleRotationSpeed * dT;
                fDiveAngle += MainCharacter.Pad.RightThumbStickY * CamDiveAngleRotationSpeed * dT;
                // Limits tilt to ±1.57 rad, just under ±90°, so the view direction never becomes
                // parallel to Up in CreateLookAt.
                fDiveAngle = (float)Math.Min(CamDiveAngleMax, Math.Max(CamDiveAngleMin, fDiveAngle));
                // The left trigger moves the camera out and the right trigger moves it in; the
                // result is then clamped to 1..50.
                fDistance += (MainCharacter.Pad.LeftTrigger - MainCharacter.Pad.RightTrigger) * CamLinearSpeed * dT;
                fDistance = (float)Math.Min(CamDistanceMax, Math.Max(CamDistanceMin, fDistance));

                Matrix PolarTransform = Matrix.CreateFromAxisAngle(Vector3.Up, fPolarAngle);
                Matrix DiveTransform = Matrix.CreateFromAxisAngle(Vector3.Right, fDiveAngle);

                viewTarget = MainCharacter.Location + TargetOffset;
                // Forward is tilted first, then yawed, scaled by distance and offset from the
                // target; with both angles zero and distance 10, the camera sits 10 units along +Z
                // behind the target.
                viewPosition = Vector3.Transform(Vector3.Forward, DiveTransform * PolarTransform) * fDistance + viewTarget;

                view = Matrix.CreateLookAt(viewPosition, viewTarget, Vector3.Up);
            }
        }
    }
}
