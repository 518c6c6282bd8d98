using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameStateManagement {
    /// <summary>
    /// The game itself: while this screen is in the stack, a GameCore component runs the world
    /// and draws it. While another screen has the focus (pause menu, tutorial popup, game over)
    /// the world stands still but is still drawn.
    /// </summary>
    class GameplayScreen : GameScreen {
        XRoad.GameCore gameCore;

        public GameplayScreen() {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// The screen is added while the game runs, so the GameCore is initialized as soon as it
        /// joins the components.
        /// </summary>
        public override void LoadGraphicsContent(bool loadAllContent) {
            if (loadAllContent) {
                gameCore = new XRoad.GameCore(ScreenManager.Game);
                ScreenManager.Game.Components.Add(gameCore);
            }
        }

        public override void UnloadGraphicsContent(bool unloadAllContent) {
            if (unloadAllContent)
                ScreenManager.Game.Components.Remove(gameCore);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen) {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            gameCore.Enabled = IsActive;
        }

        /// <summary>
        /// The world is drawn by the GameCore under the screens; this only fades it from and to
        /// black during the transitions.
        /// </summary>
        public override void Draw(GameTime gameTime) {
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }
    }
}
