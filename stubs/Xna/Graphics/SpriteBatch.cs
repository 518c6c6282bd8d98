// Stand-in for XNA Framework 1.0: draws sprites and text into the device's frame (only the text shows).
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Strings go to the device's frame as they are drawn; an opaque sprite that covers the whole
    /// viewport hides the strings drawn before it in the frame.
    /// </summary>
    public class SpriteBatch
    {
        readonly GraphicsDevice device;
        SpriteBlendMode blendMode;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            device = graphicsDevice;
        }

        public void Begin()
        {
            Begin(SpriteBlendMode.AlphaBlend);
        }

        public void Begin(SpriteBlendMode blendMode)
        {
            this.blendMode = blendMode;
        }

        public void End()
        {
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            DrawSprite(destinationRectangle.X, destinationRectangle.Y, destinationRectangle.Width, destinationRectangle.Height, color);
        }

        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            DrawSprite(position.X, position.Y, texture.Width, texture.Height, color);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            device.RecordString(text, position, color);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            device.RecordString(text, new Vector2(position.X - origin.X * scale, position.Y - origin.Y * scale), color);
        }

        void DrawSprite(float x, float y, float width, float height, Color color)
        {
            Viewport viewport = device.Viewport;
            bool opaque = blendMode == SpriteBlendMode.AlphaBlend && color.A == 255;
            if (opaque && x <= viewport.X && y <= viewport.Y
                && x + width >= viewport.X + viewport.Width && y + height >= viewport.Y + viewport.Height)
            {
                device.CoverFrame();
            }
        }
    }
}
