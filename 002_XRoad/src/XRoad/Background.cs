/*
 * Defines a static backdrop actor: it sits at the origin using the Background model at 1% scale,
 * turned half a turn about Y and tinted white; Draw simply defers to Actor.
 */
using Microsoft.Xna.Framework;
using System;

namespace XRoad
{
    public class Background : Actor
    {
        public Background()
        {
            Location = Vector3.Zero;
            SetMesh(ModelManager.ModelID.Background);
            UniformScale = 0.01f;
            Rotation = Matrix.CreateRotationY((float)Math.PI);
            DiffuseColor = Microsoft.Xna.Framework.Graphics.Color.White;
        }

        public override void Draw()
        {
            base.Draw();
        }
    }
}
