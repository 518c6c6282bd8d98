using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameStateManagement {
    /// <summary>
    /// Goes between two sets of screens: every screen exits, and once they have all gone the
    /// handler adds the next screens and the loading screen leaves. A slow load shows
    /// "Loading..." on a black screen first.
    /// </summary>
    class LoadingScreen : GameScreen {
        const string message = "Loading...";

        bool loadingIsSlow;
        bool otherScreensAreGone;
        EventHandler<EventArgs> loadNextScreen;

        LoadingScreen(bool loadingIsSlow, EventHandler<EventArgs> loadNextScreen) {
            this.loadingIsSlow = loadingIsSlow;
            this.loadNextScreen = loadNextScreen;

            // Black before the leaving screens (0.5 s) are gone: the background goes a frame
            // before the menu on it, and the score board would show through for that frame.
            TransitionOnTime = TimeSpan.FromSeconds(0.4);
        }

        public static void Load(ScreenManager screenManager, EventHandler<EventArgs> loadNextScreen, bool loadingIsSlow) {
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();

            screenManager.AddScreen(new LoadingScreen(loadingIsSlow, loadNextScreen));
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen) {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Set by Draw, so that a slow load's message has been shown for a frame before the
            // load holds the game up.
            if (otherScreensAreGone) {
                ScreenManager.RemoveScreen(this);

                loadNextScreen(this, EventArgs.Empty);
            }
        }

        public override void Draw(GameTime gameTime) {
            if (ScreenState == ScreenState.Active && ScreenManager.GetScreens().Length == 1)
                otherScreensAreGone = true;

            // Black over what the leaving screens and the components under the screens drew.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha);

            if (loadingIsSlow) {
                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
                Vector2 size = ScreenManager.Font.MeasureString(message);
                Vector2 position = new Vector2(viewport.Width - size.X, viewport.Height - size.Y) / 2;
                Color color = new Color((byte)255, (byte)255, (byte)255, TransitionAlpha);

                ScreenManager.SpriteBatch.Begin();
                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, message, position, color);
                ScreenManager.SpriteBatch.End();
            }
        }
    }
}
