// Stand-in for XNA Framework 1.0: Vector3, computed by System.Numerics.Vector3.
using Num = System.Numerics;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Keeps XNA's fields, direction constants and operators, and hands length, normalizing, dot
    /// and cross products, distances, Lerp and Transform to System.Numerics.Vector3, converting
    /// back. Unlike XNA's Vector3, it defines no == or != operator, so comparisons fall to the
    /// default struct Equals, and ToString gives the type name instead of the components.
    /// </summary>
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        internal Vector3(Num.Vector3 v)
        {
            X = v.X;
            Y = v.Y;
            Z = v.Z;
        }

        internal Num.Vector3 ToNumerics()
        {
            return new Num.Vector3(X, Y, Z);
        }

        public static Vector3 Zero
        {
            get { return new Vector3(); }
        }

        public static Vector3 One
        {
            get { return new Vector3(1f, 1f, 1f); }
        }

        public static Vector3 Up
        {
            get { return new Vector3(0f, 1f, 0f); }
        }

        public static Vector3 Right
        {
            get { return new Vector3(1f, 0f, 0f); }
        }

        public static Vector3 Forward
        {
            get { return new Vector3(0f, 0f, -1f); }
        }

        public float Length()
        {
            return ToNumerics().Length();
        }

        public float LengthSquared()
        {
            return ToNumerics().LengthSquared();
        }

        public void Normalize()
        {
            this = Normalize(this);
        }

        public static Vector3 Normalize(Vector3 value)
        {
            return new Vector3(Num.Vector3.Normalize(value.ToNumerics()));
        }

        public static Vector3 Cross(Vector3 vector1, Vector3 vector2)
        {
            return new Vector3(Num.Vector3.Cross(vector1.ToNumerics(), vector2.ToNumerics()));
        }

        public static float Dot(Vector3 vector1, Vector3 vector2)
        {
            return Num.Vector3.Dot(vector1.ToNumerics(), vector2.ToNumerics());
        }

        public static float Distance(Vector3 value1, Vector3 value2)
        {
            return Num.Vector3.Distance(value1.ToNumerics(), value2.ToNumerics());
        }

        public static float DistanceSquared(Vector3 value1, Vector3 value2)
        {
            return Num.Vector3.DistanceSquared(value1.ToNumerics(), value2.ToNumerics());
        }

        public static Vector3 Lerp(Vector3 value1, Vector3 value2, float amount)
        {
            return new Vector3(Num.Vector3.Lerp(value1.ToNumerics(), value2.ToNumerics(), amount));
        }

        public static Vector3 Transform(Vector3 position, Matrix matrix)
        {
            return new Vector3(Num.Vector3.Transform(position.ToNumerics(), matrix.ToNumerics()));
        }

        public static Vector3 operator +(Vector3 value1, Vector3 value2)
        {
            return new Vector3(value1.X + value2.X, value1.Y + value2.Y, value1.Z + value2.Z);
        }

        public static Vector3 operator -(Vector3 value1, Vector3 value2)
        {
            return new Vector3(value1.X - value2.X, value1.Y - value2.Y, value1.Z - value2.Z);
        }

        public static Vector3 operator -(Vector3 value)
        {
            return new Vector3(-value.X, -value.Y, -value.Z);
        }

        public static Vector3 operator *(Vector3 value, float scaleFactor)
        {
            return new Vector3(value.X * scaleFactor, value.Y * scaleFactor, value.Z * scaleFactor);
        }

        public static Vector3 operator *(float scaleFactor, Vector3 value)
        {
            return new Vector3(value.X * scaleFactor, value.Y * scaleFactor, value.Z * scaleFactor);
        }

        public static Vector3 operator /(Vector3 value, float divider)
        {
            return new Vector3(value.X / divider, value.Y / divider, value.Z / divider);
        }
    }
}
