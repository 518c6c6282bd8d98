// Stand-in for XNA Framework 1.0: Plane (Normal · point + D = 0).
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct Plane : IEquatable<Plane>
    {
        public Vector3 Normal;
        public float D;

        public Plane(Vector4 value)
        {
            Normal = new Vector3(value.X, value.Y, value.Z);
            D = value.W;
        }

        public static bool operator ==(Plane lhs, Plane rhs)
        {
            return lhs.Normal == rhs.Normal && lhs.D == rhs.D;
        }

        public static bool operator !=(Plane lhs, Plane rhs)
        {
            return !(lhs == rhs);
        }

        public bool Equals(Plane other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is Plane && this == (Plane)obj;
        }

        public override int GetHashCode()
        {
            return Normal.GetHashCode() ^ D.GetHashCode();
        }

        public override string ToString()
        {
            CultureInfo c = CultureInfo.CurrentCulture;
            return string.Format(c, "{{Normal:{0} D:{1}}}", Normal, D.ToString(c));
        }
    }
}
