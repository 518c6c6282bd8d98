using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GameStateManagement {
    /// <summary>
    /// Holds the stack of screens (the last one is on top), updates them top down and draws
    /// them bottom up. Only the top screen that is on gets the input; a screen that is not a
    /// popup covers the screens under it, which then go off and are no longer drawn.
    /// </summary>
    public class ScreenManager : DrawableGameComponent {
        List<GameScreen> screens = new List<GameScreen>();
        List<GameScreen> screensToUpdate = new List<GameScreen>();

        InputState input = new InputState();

        ContentManager content;
        SpriteBatch spriteBatch;
        SpriteFont font;
        Texture2D blankTexture;

        /// <summary>
        /// Set once the manager has loaded its content; screens added from then on load theirs
        /// when they are added.
        /// </summary>
        bool isLoaded;

        public ScreenManager(Game game)
            : base(game) {
            content = new ContentManager(game.Services);
        }

        /// <summary>
        /// The content manager the screens load their pictures with.
        /// </summary>
        public ContentManager Content {
            get { return content; }
        }

        public SpriteBatch SpriteBatch {
            get { return spriteBatch; }
        }

        public SpriteFont Font {
            get { return font; }
        }

        protected override void LoadGraphicsContent(bool loadAllContent) {
            if (loadAllContent) {
                spriteBatch = new SpriteBatch(GraphicsDevice);
                font = content.Load<SpriteFont>("Content/Fonts/gamefont");
                blankTexture = content.Load<Texture2D>("Content/Textures/blank");
            }

            isLoaded = true;

            foreach (GameScreen screen in screens)
                screen.LoadGraphicsContent(loadAllContent);
        }

        protected override void UnloadGraphicsContent(bool unloadAllContent) {
            if (unloadAllContent)
                content.Unload();

            foreach (GameScreen screen in screens)
                screen.UnloadGraphicsContent(unloadAllContent);
        }

        public override void Update(GameTime gameTime) {
            input.Update();

            // A copy, so that screens added or removed while updating do not upset the walk.
            // Screens added now are first updated next frame.
            screensToUpdate.Clear();
            screensToUpdate.AddRange(screens);

            bool otherScreenHasFocus = false;
            bool coveredByOtherScreen = false;

            while (screensToUpdate.Count > 0) {
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];
                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.ScreenState == ScreenState.TransitionOn || screen.ScreenState == ScreenState.Active) {
                    // The first screen that is on, from the top, takes the input and the focus.
                    if (!otherScreenHasFocus) {
                        screen.HandleInput(input);
                        otherScreenHasFocus = true;
                    }

                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }
        }

        public override void Draw(GameTime gameTime) {
            foreach (GameScreen screen in screens) {
                if (screen.ScreenState == ScreenState.Hidden)
                    continue;

                screen.Draw(gameTime);
            }
        }

        /// <summary>
        /// Puts the screen on top. Once the manager has loaded, the screen loads its content now.
        /// </summary>
        public void AddScreen(GameScreen screen) {
            screen.ScreenManager = this;
            screens.Add(screen);

            if (isLoaded)
                screen.LoadGraphicsContent(true);
        }

        /// <summary>
        /// Takes the screen off the stack at once, without a transition (ExitScreen is the way
        /// out with one). A screen no longer in the stack is left alone.
        /// </summary>
        public void RemoveScreen(GameScreen screen) {
            if (!screens.Remove(screen))
                return;

            screensToUpdate.Remove(screen);

            if (isLoaded)
                screen.UnloadGraphicsContent(true);
        }

        /// <summary>
        /// A copy of the stack, the top screen last.
        /// </summary>
        public GameScreen[] GetScreens() {
            return screens.ToArray();
        }

        /// <summary>
        /// Darkens everything drawn so far: black over the whole viewport with the given alpha
        /// (0 to 255).
        /// </summary>
        public void FadeBackBufferToBlack(int alpha) {
            Viewport viewport = GraphicsDevice.Viewport;

            spriteBatch.Begin();
            spriteBatch.Draw(blankTexture, new Rectangle(0, 0, viewport.Width, viewport.Height), new Color((byte)0, (byte)0, (byte)0, (byte)alpha));
            spriteBatch.End();
        }
    }
}
