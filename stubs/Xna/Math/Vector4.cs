// Stand-in for XNA Framework 1.0: Vector4, computed by System.Numerics.Vector4.
using System;
using System.Globalization;
using Num = System.Numerics;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct Vector4 : IEquatable<Vector4>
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

        public static Vector4 operator -(Vector4 value1, Vector4 value2)
        {
            return new Vector4(value1.ToNumerics() - value2.ToNumerics());
        }

        public static Vector4 operator -(Vector4 value)
        {
            return new Vector4(-value.ToNumerics());
        }

        public static Vector4 operator *(Vector4 value1, Vector4 value2)
        {
            return new Vector4(value1.ToNumerics() * value2.ToNumerics());
        }

        public static Vector4 operator *(Vector4 value, float scaleFactor)
        {
            return new Vector4(value.ToNumerics() * scaleFactor);
        }

        public static Vector4 operator *(float scaleFactor, Vector4 value)
        {
            return new Vector4(value.ToNumerics() * scaleFactor);
        }

        public static Vector4 operator /(Vector4 value1, Vector4 value2)
        {
            return new Vector4(value1.ToNumerics() / value2.ToNumerics());
        }

        public static Vector4 operator /(Vector4 value, float divider)
        {
            return new Vector4(value.ToNumerics() / divider);
        }

        public static bool operator ==(Vector4 value1, Vector4 value2)
        {
            return value1.X == value2.X && value1.Y == value2.Y && value1.Z == value2.Z && value1.W == value2.W;
        }

        public static bool operator !=(Vector4 value1, Vector4 value2)
        {
            return !(value1 == value2);
        }

        public bool Equals(Vector4 other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is Vector4 && this == (Vector4)obj;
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
