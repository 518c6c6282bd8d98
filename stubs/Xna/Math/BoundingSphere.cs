// Stand-in for XNA Framework 1.0: BoundingSphere.
namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Only the fields are here, without XNA's containment and intersection tests.
    /// </summary>
    public struct BoundingSphere
    {
        public Vector3 Center;
        public float Radius;

        public BoundingSphere(Vector3 center, float radius)
        {
            Center = center;
            Radius = radius;
        }
    }
}
