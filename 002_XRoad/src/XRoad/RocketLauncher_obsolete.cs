/*
 * Weapon variant that uses the bullet gun model but turns every spawned projectile into a rocket.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Particle3DSample;

namespace XRoad
{
    class RocketLauncher_obsolete : Weapon
    {
        public RocketLauncher_obsolete() : base(ModelManager.ModelID.BulletGun)
        {
            Model3D = ModelManager.GetModel(ModelManager.ModelID.BulletGun);
            float r = Model3D.Meshes[0].BoundingSphere.Radius;
            UniformScale = 0.3f / r;
        }
        public override void BulletSpawnCallBack(Vector3 Velocity)
        {
            // Ignores the projectile type and the owner, passing only the weapon's location and
            // the velocity computed by the pattern to RocketManager.
            RocketManager.SpawnRocket(Location, Velocity);
        }
    }
}
