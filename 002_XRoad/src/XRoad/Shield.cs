/*
 * Holds one shield's owning enemy, an Alpha level, and an Active flag that Update keeps on only
 * while Alpha is above zero.
 */
namespace XRoad
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    struct Shield
    {
        public bool Active;
        public Hostile Parent;
        public float Alpha;
        public float Scale
        {
            get
            {
                // Alpha 1 gives scale 5, alpha 0 gives 4.
                return MathHelper.Lerp(5.0f, 4.0f, 1 - Alpha);
            }
        }

        public void Initialize(Hostile Parent)
        {
            Active = true;
            Alpha = 1.0f;
            this.Parent = Parent;
        }

        public void Update(float dT)
        {
            Active = Alpha > 0;
        }
    }
}
