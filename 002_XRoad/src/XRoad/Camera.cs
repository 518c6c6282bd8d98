/*
 * Abstract base camera that builds a fixed perspective projection at construction. It holds the
 * view state that subclasses work with: target, position, dive and polar angles, distance and a
 * target offset. As an Entity, each camera is queued into the global entity list when it is
 * created, and its Update does nothing unless overridden.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XRoad
{
    public abstract class Camera : Entity
    {
        private const int FixedDrawingWidth = 1280; // Image native width
        private const int FixedDrawingHeight = 720; // Image native height
        protected const float fieldOfView = MathHelper.PiOver4;
        /// <summary>
        /// The float cast keeps the division from being integer: 1280 / 720f is about 1.778, where
        /// integer division would give 1.
        /// </summary>
        private const float aspectRatio = FixedDrawingWidth / (float)FixedDrawingHeight;
        private const float nearPlane = 1.0f;
        private const float farPlane = 200.0f;

        public Camera()
        {
            // With near 1 and far 200, geometry closer than 1 unit or farther than 200 units from
            // the camera is clipped.
            projection = Matrix.CreatePerspectiveFieldOfView(fieldOfView, aspectRatio, nearPlane, farPlane);
        }

        protected Matrix projection;
        protected Matrix view;
        protected Vector3 viewTarget = Vector3.Zero;
        protected Vector3 viewPosition;
        protected float fDiveAngle = 1.05f; // Vertical angle of camera.
        protected float fPolarAngle;
        protected float fDistance = 20;
        protected Vector3 TargetOffset = new Vector3(0, 0.2f, 0);

        public Matrix Projection
        {
            get
            {
                return projection;
            }
        }

        public Matrix View
        {
            get
            {
                return view;
            }
        }

        public Vector3 Location
        {
            set
            {
                viewPosition = value;
            }
            get
            {
                return viewPosition;
            }
        }

        public Vector3 TargetLocation
        {
            get
            {
                return viewTarget;
            }
        }

        public override void Update(float dT)
        {
        }
    }
}
