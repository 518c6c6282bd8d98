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

    public class ClipPlaneCollection : DeviceSlots<ClipPlane>
    {
        internal ClipPlaneCollection()
            : base(6, () => new ClipPlane())
        {
        }

        public void DisableAll()
        {
            foreach (ClipPlane plane in slots)
            {
                plane.IsEnabled = false;
            }
        }
    }
}
