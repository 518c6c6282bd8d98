// Stand-in for XNA Framework 1.0: Color (8-bit RGBA), in Microsoft.Xna.Framework.Graphics as in 1.0.
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// This stub keeps four separate bytes and defines neither PackedValue nor the == and !=
    /// operators, unlike XNA's Color, which packs them into one uint.
    /// </summary>
    public struct Color
    {
        private byte r;
        private byte g;
        private byte b;
        private byte a;

        public Color(byte r, byte g, byte b)
            : this(r, g, b, 255)
        {
        }

        public Color(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public byte R { get { return r; } }
        public byte G { get { return g; } }
        public byte B { get { return b; } }
        public byte A { get { return a; } }

        public Vector3 ToVector3()
        {
            return new Vector3(r / 255f, g / 255f, b / 255f);
        }

        public Vector4 ToVector4()
        {
            return new Vector4(r / 255f, g / 255f, b / 255f, a / 255f);
        }

        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color Blue { get { return new Color(0, 0, 255); } }
        public static Color CornflowerBlue { get { return new Color(100, 149, 237); } }
        public static Color DarkOrange { get { return new Color(255, 140, 0); } }
        public static Color Gold { get { return new Color(255, 215, 0); } }
        public static Color Gray { get { return new Color(128, 128, 128); } }
        public static Color LightBlue { get { return new Color(173, 216, 230); } }
        public static Color LightGreen { get { return new Color(144, 238, 144); } }
        public static Color Red { get { return new Color(255, 0, 0); } }
        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Yellow { get { return new Color(255, 255, 0); } }
    }
}
