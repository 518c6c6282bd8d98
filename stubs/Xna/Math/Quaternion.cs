// Stand-in for XNA Framework 1.0: Quaternion, computed by System.Numerics.Quaternion.
using System;
using System.Globalization;
using Num = System.Numerics;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        internal Quaternion(Num.Quaternion q)
        {
            X = q.X;
            Y = q.Y;
            Z = q.Z;
            W = q.W;
        }

        internal Num.Quaternion ToNumerics()
        {
            return new Num.Quaternion(X, Y, Z, W);
        }

        public void Normalize()
        {
            this = new Quaternion(Num.Quaternion.Normalize(ToNumerics()));
        }

        public static Quaternion CreateFromRotationMatrix(Matrix matrix)
        {
            return new Quaternion(Num.Quaternion.CreateFromRotationMatrix(matrix.ToNumerics()));
        }

        public static Quaternion Slerp(Quaternion quaternion1, Quaternion quaternion2, float amount)
        {
            return new Quaternion(Num.Quaternion.Slerp(quaternion1.ToNumerics(), quaternion2.ToNumerics(), amount));
        }

        public static Quaternion operator +(Quaternion quaternion1, Quaternion quaternion2)
        {
            return new Quaternion(quaternion1.ToNumerics() + quaternion2.ToNumerics());
        }

        public static Quaternion operator -(Quaternion quaternion1, Quaternion quaternion2)
        {
            return new Quaternion(quaternion1.ToNumerics() - quaternion2.ToNumerics());
        }

        public static Quaternion operator -(Quaternion quaternion)
        {
            return new Quaternion(-quaternion.ToNumerics());
        }

        public static Quaternion operator *(Quaternion quaternion1, Quaternion quaternion2)
        {
            return new Quaternion(quaternion1.ToNumerics() * quaternion2.ToNumerics());
        }

        public static Quaternion operator *(Quaternion quaternion, float scaleFactor)
        {
            return new Quaternion(quaternion.ToNumerics() * scaleFactor);
        }

        public static Quaternion operator /(Quaternion quaternion1, Quaternion quaternion2)
        {
            return new Quaternion(quaternion1.ToNumerics() / quaternion2.ToNumerics());
        }

        public static bool operator ==(Quaternion quaternion1, Quaternion quaternion2)
        {
            return quaternion1.X == quaternion2.X && quaternion1.Y == quaternion2.Y && quaternion1.Z == quaternion2.Z && quaternion1.W == quaternion2.W;
        }

        public static bool operator !=(Quaternion quaternion1, Quaternion quaternion2)
        {
            return !(quaternion1 == quaternion2);
        }

        public bool Equals(Quaternion other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is Quaternion && this == (Quaternion)obj;
        }

        public override int GetHashCode()
        {
            return ToNumerics().GetHashCode();
        }

        public override string ToString()
        {
            CultureInfo c = CultureInfo.CurrentCulture;
            return string.Format(c, "{{X:{0} Y:{1} Z:{2} W:{3}}}", X.ToString(c), Y.ToString(c), Z.ToString(c), W.ToString(c));
        }
    }
}
