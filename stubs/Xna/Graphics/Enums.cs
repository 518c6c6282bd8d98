// Stand-in for XNA Framework 1.0: the graphics enumerations, with the values the game names.
namespace Microsoft.Xna.Framework.Graphics
{
    public enum Blend
    {
        One,
        SourceColor,
        InverseSourceColor,
        SourceAlpha,
        InverseSourceAlpha,
        DestinationColor
    }

    public enum BlendFunction
    {
        Add
    }

    /// <summary>
    /// Unlike XNA, ClearOptions and ResourceUsage here lack the Flags attribute: combining still
    /// works, but Target | DepthBuffer prints as 3.
    /// </summary>
    public enum ClearOptions
    {
        Target = 1,
        DepthBuffer = 2
    }

    public enum CullMode
    {
        None,
        CullClockwiseFace,
        CullCounterClockwiseFace
    }

    public enum DepthFormat
    {
        Depth24
    }

    public enum MultiSampleType
    {
        None
    }

    public enum PrimitiveType
    {
        PointList,
        TriangleList,
        TriangleStrip
    }

    public enum ResourceManagementMode
    {
        Automatic,
        Manual
    }

    public enum ResourceUsage
    {
        None = 0,
        WriteOnly = 1,
        Dynamic = 2,
        Points = 4
    }

    public enum ShaderProfile
    {
        PS_2_0,
        VS_2_0
    }

    public enum SpriteBlendMode
    {
        AlphaBlend,
        Additive
    }

    public enum SpriteEffects
    {
        None
    }

    public enum SurfaceFormat
    {
        Color
    }

    public enum TextureAddressMode
    {
        Wrap
    }

    public enum VertexElementFormat
    {
        Single,
        Vector2,
        Vector3,
        Color
    }

    public enum VertexElementMethod
    {
        Default
    }

    public enum VertexElementUsage
    {
        Position,
        Normal,
        Color,
        TextureCoordinate
    }
}
