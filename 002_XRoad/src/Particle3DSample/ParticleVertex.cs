#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Particle3DSample
{
    /// <summary>
    /// Element offsets 0, 12, 24, 28 must follow the field order, and 12 + 12 + 4 + 4 gives
    /// SizeInBytes 32.
    /// </summary>
    struct ParticleVertex
    {
        public Vector3 Position;       // XYZ position
        /// <summary>
        /// Sent as Normal usage, so the shader reads velocity through that semantic.
        /// </summary>
        public Vector3 Velocity;       // XYZ velocity
        public Color Random;           // Three random values, in X, Y, and Z
        /// <summary>
        /// Sent as TextureCoordinate 0, so the shader reads age through that semantic.
        /// </summary>
        public float Time;             // The age of the particle, in seconds

        // Describe the layout of this vertex structure.
        public static readonly VertexElement[] VertexElements = new[] {
            new VertexElement( 0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0 ),
            new VertexElement( 0, 12, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Normal, 0 ),
            new VertexElement( 0, 24, VertexElementFormat.Color, VertexElementMethod.Default, VertexElementUsage.Color, 0 ),
            new VertexElement( 0, 28, VertexElementFormat.Single, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0)};

        // Describe the size of this vertex structure.
        public const int SizeInBytes = 32;
    }
}
