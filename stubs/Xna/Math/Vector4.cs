// Stand-in for XNA Framework 1.0: Vector4, computed by System.Numerics.Vector4.
using Num = System.Numerics;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Unlike XNA's Vector4, it has only One, Transform and +, both done through System.Numerics,
    /// and no == operator.
    /// </summary>
    public struct Vector4
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Vector4(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        public Vector4(Vector3 value, float w)
        {
            X = value.X;
            Y = value.Y;
            Z = value.Z;
            W = w;
        }

        internal Vector4(Num.Vector4 v)
        {
            X = v.X;
            Y = v.Y;
            Z = v.Z;
            W = v.W;
        }

        internal Num.Vector4 ToNumerics()
        {
            return new Num.Vector4(X, Y, Z, W);
        }

        public static Vector4 One
        {
            get { return new Vector4(1f, 1f, 1f, 1f); }
        }

        public static Vector4 Transform(Vector4 vector, Matrix matrix)
        {
            return new Vector4(Num.Vector4.Transform(vector.ToNumerics(), matrix.ToNumerics()));
        }

        public static Vector4 operator +(Vector4 value1, Vector4 value2)
        {
            return new Vector4(value1.ToNumerics() + value2.ToNumerics());
        }
    }
}
