using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameStateManagement {
    /// <summary>
    /// The full-screen picture under the menus. It fades in from black and out to black, always
    /// opaque, and stays on under the menus that cover it.
    /// </summary>
    class BackgroundScreen : GameScreen {
        Texture2D backgroundTexture;

        public BackgroundScreen() {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadGraphicsContent(bool loadAllContent) {
            if (loadAllContent)
                backgroundTexture = ScreenManager.Content.Load<Texture2D>("Content/Textures/background");
        }

        /// <summary>
        /// Never covered: the screens over the background are meant to be drawn on it.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen) {
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public override void Draw(GameTime gameTime) {
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);
            byte fade = TransitionAlpha;

            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.Draw(backgroundTexture, fullscreen, new Color(fade, fade, fade, (byte)255));
            ScreenManager.SpriteBatch.End();
        }
    }
}
