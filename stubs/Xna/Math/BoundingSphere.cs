// Stand-in for XNA Framework 1.0: BoundingSphere.
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct BoundingSphere : IEquatable<BoundingSphere>
    {
        public Vector3 Center;
        public float Radius;

        public BoundingSphere(Vector3 center, float radius)
        {
            Center = center;
            Radius = radius;
        }

        public static bool operator ==(BoundingSphere a, BoundingSphere b)
        {
            return a.Center == b.Center && a.Radius == b.Radius;
        }

        public static bool operator !=(BoundingSphere a, BoundingSphere b)
        {
            return !(a == b);
        }

        public bool Equals(BoundingSphere other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is BoundingSphere && this == (BoundingSphere)obj;
        }

        public override int GetHashCode()
        {
            return Center.GetHashCode() ^ Radius.GetHashCode();
        }

        public override string ToString()
        {
            CultureInfo c = CultureInfo.CurrentCulture;
            return string.Format(c, "{{Center:{0} Radius:{1}}}", Center, Radius.ToString(c));
        }
    }
}
