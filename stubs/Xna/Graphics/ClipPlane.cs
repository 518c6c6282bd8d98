// Stand-in for XNA Framework 1.0: the device's user clip planes, kept and not acted on.
namespace Microsoft.Xna.Framework.Graphics
{
    public class ClipPlane
    {
        internal ClipPlane()
        {
        }

        public Plane Plane { get; set; }

        public bool IsEnabled { get; set; }
    }

    public class ClipPlaneCollection
    {
        readonly ClipPlane[] planes = new ClipPlane[6];

        internal ClipPlaneCollection()
        {
            for (int i = 0; i < planes.Length; i++)
            {
                planes[i] = new ClipPlane();
            }
        }

        public ClipPlane this[int index]
        {
            get { return planes[index]; }
        }

        public void DisableAll()
        {
            foreach (ClipPlane plane in planes)
            {
                plane.IsEnabled = false;
            }
        }
    }
}
