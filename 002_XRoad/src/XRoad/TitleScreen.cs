/*
 * Draws the start-screen image stretched over the whole viewport, fading in and out with the
 * screen manager's transition alpha, then lets the base screen draw on top.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XRoad
{
    class TitleScreen : XRoadBaseScreen
    {
        #region Fields

        Texture2D TeamTexture;

        #endregion

        #region Methods

        public override void LoadGraphicsContent(bool loadAllContent)
        {
            // The texture is only loaded on a full content load.
            if (loadAllContent)
            {
                TeamTexture = ScreenManager.Content.Load<Texture2D>("Content/Textures/start screen");
            }
        }

        public override void Draw(GameTime gameTime)
        {
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);
            // The alpha comes from the screen transition, so the image fades as the screen enters
            // or leaves.
            Color colour = new Color((byte)255, (byte)255, (byte)255, TransitionAlpha);

            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.Draw(TeamTexture, fullscreen, colour);
            ScreenManager.SpriteBatch.End();

            base.Draw(gameTime);
        }

        #endregion
    }
}
