// Stand-in for XNA Framework 1.0: Matrix (row vectors, right-handed), computed by System.Numerics.Matrix4x4.
using Num = System.Numerics;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Only part of XNA's Matrix is here: there are no ==, !=, + or - operators, no Down or
    /// Backward vectors, and no CreateRotationX or CreateRotationZ.
    /// </summary>
    public struct Matrix
    {
        public float M11;
        public float M12;
        public float M13;
        public float M14;
        public float M21;
        public float M22;
        public float M23;
        public float M24;
        public float M31;
        public float M32;
        public float M33;
        public float M34;
        public float M41;
        public float M42;
        public float M43;
        public float M44;

        public Matrix(float m11, float m12, float m13, float m14,
                      float m21, float m22, float m23, float m24,
                      float m31, float m32, float m33, float m34,
                      float m41, float m42, float m43, float m44)
        {
            M11 = m11; M12 = m12; M13 = m13; M14 = m14;
            M21 = m21; M22 = m22; M23 = m23; M24 = m24;
            M31 = m31; M32 = m32; M33 = m33; M34 = m34;
            M41 = m41; M42 = m42; M43 = m43; M44 = m44;
        }

        internal Matrix(Num.Matrix4x4 m)
            : this(m.M11, m.M12, m.M13, m.M14,
                   m.M21, m.M22, m.M23, m.M24,
                   m.M31, m.M32, m.M33, m.M34,
                   m.M41, m.M42, m.M43, m.M44)
        {
        }

        internal Num.Matrix4x4 ToNumerics()
        {
            return new Num.Matrix4x4(M11, M12, M13, M14,
                                     M21, M22, M23, M24,
                                     M31, M32, M33, M34,
                                     M41, M42, M43, M44);
        }

        public static Matrix Identity
        {
            get { return new Matrix(Num.Matrix4x4.Identity); }
        }

        public Vector3 Up
        {
            get { return new Vector3(M21, M22, M23); }
            set { M21 = value.X; M22 = value.Y; M23 = value.Z; }
        }

        public Vector3 Right
        {
            get { return new Vector3(M11, M12, M13); }
            set { M11 = value.X; M12 = value.Y; M13 = value.Z; }
        }

        public Vector3 Left
        {
            get { return new Vector3(-M11, -M12, -M13); }
            set { M11 = -value.X; M12 = -value.Y; M13 = -value.Z; }
        }

        public Vector3 Forward
        {
            get { return new Vector3(-M31, -M32, -M33); }
            set { M31 = -value.X; M32 = -value.Y; M33 = -value.Z; }
        }

        public Vector3 Translation
        {
            get { return new Vector3(M41, M42, M43); }
            set { M41 = value.X; M42 = value.Y; M43 = value.Z; }
        }

        public static Matrix CreateScale(float scale)
        {
            return new Matrix(Num.Matrix4x4.CreateScale(scale));
        }

        public static Matrix CreateScale(float xScale, float yScale, float zScale)
        {
            return new Matrix(Num.Matrix4x4.CreateScale(xScale, yScale, zScale));
        }

        public static Matrix CreateTranslation(Vector3 position)
        {
            return new Matrix(Num.Matrix4x4.CreateTranslation(position.ToNumerics()));
        }

        public static Matrix CreateRotationY(float radians)
        {
            return new Matrix(Num.Matrix4x4.CreateRotationY(radians));
        }

        public static Matrix CreateFromAxisAngle(Vector3 axis, float angle)
        {
            return new Matrix(Num.Matrix4x4.CreateFromAxisAngle(axis.ToNumerics(), angle));
        }

        public static Matrix CreateFromQuaternion(Quaternion quaternion)
        {
            return new Matrix(Num.Matrix4x4.CreateFromQuaternion(quaternion.ToNumerics()));
        }

        public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
        {
            return new Matrix(Num.Matrix4x4.CreateLookAt(cameraPosition.ToNumerics(), cameraTarget.ToNumerics(), cameraUpVector.ToNumerics()));
        }

        public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float nearPlaneDistance, float farPlaneDistance)
        {
            return new Matrix(Num.Matrix4x4.CreatePerspectiveFieldOfView(fieldOfView, aspectRatio, nearPlaneDistance, farPlaneDistance));
        }

        public static Matrix CreateOrthographic(float width, float height, float zNearPlane, float zFarPlane)
        {
            return new Matrix(Num.Matrix4x4.CreateOrthographic(width, height, zNearPlane, zFarPlane));
        }

        public static Matrix CreateBillboard(Vector3 objectPosition, Vector3 cameraPosition, Vector3 cameraUpVector, Vector3? cameraForwardVector)
        {
            Vector3 forward = cameraForwardVector ?? Vector3.Forward;
            return new Matrix(Num.Matrix4x4.CreateBillboard(objectPosition.ToNumerics(), cameraPosition.ToNumerics(), cameraUpVector.ToNumerics(), forward.ToNumerics()));
        }

        public bool Decompose(out Vector3 scale, out Quaternion rotation, out Vector3 translation)
        {
            Num.Vector3 s, t;
            Num.Quaternion r;
            bool done = Num.Matrix4x4.Decompose(ToNumerics(), out s, out r, out t);
            scale = new Vector3(s);
            rotation = new Quaternion(r);
            translation = new Vector3(t);
            return done;
        }

        public static Matrix Invert(Matrix matrix)
        {
            Num.Matrix4x4 result;
            Num.Matrix4x4.Invert(matrix.ToNumerics(), out result);
            return new Matrix(result);
        }

        public static Matrix Transpose(Matrix matrix)
        {
            return new Matrix(Num.Matrix4x4.Transpose(matrix.ToNumerics()));
        }

        public static Matrix operator *(Matrix matrix1, Matrix matrix2)
        {
            return new Matrix(matrix1.ToNumerics() * matrix2.ToNumerics());
        }
    }
}
