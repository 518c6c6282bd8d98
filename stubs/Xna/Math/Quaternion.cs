// Stand-in for XNA Framework 1.0: Quaternion, computed by System.Numerics.Quaternion.
using Num = System.Numerics;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Keeps XNA's four fields but offers only Normalize, CreateFromRotationMatrix and Slerp, each
    /// computed by System.Numerics.Quaternion.
    /// </summary>
    public struct Quaternion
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
    }
}
