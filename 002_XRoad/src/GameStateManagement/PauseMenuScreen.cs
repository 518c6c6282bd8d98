/*
 * Pauses the game with a popup menu over it. Resume exits the menu, and cancelling does the same
 * through the inherited OnCancel. Quit pushes a confirmation box; when it is accepted, a loading
 * screen exits every screen and, once they are gone, calls LoadMainMenuScreen to put the
 * background and main menu back.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameStateManagement {
    /// <summary>
    /// The pause menu, a popup over the game: resume, or quit to the main menu once confirmed.
    /// Cancel resumes too.
    /// </summary>
    class PauseMenuScreen : MenuScreen {
        public PauseMenuScreen() {
            MenuEntries.Add("Resume Game");
            MenuEntries.Add("Quit Game");

            IsPopup = true;
        }

        protected override void OnSelectEntry(int entryIndex) {
            switch (entryIndex) {
                case 0:
                    ExitScreen();
                    break;
                case 1:
                    const string message = "Are you sure you want to quit this game?";

                    MessageBoxScreen confirmQuitMessageBox = new MessageBoxScreen(message);

                    confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;

                    // The box is a popup on top, so it takes the input while this menu stays drawn
                    // under it.
                    ScreenManager.AddScreen(confirmQuitMessageBox);
                    break;
            }
        }

        void ConfirmQuitMessageBoxAccepted(object sender, EventArgs e) {
            // False, so no "Loading..." text is shown; the loading screen just fades in black.
            LoadingScreen.Load(ScreenManager, new EventHandler<EventArgs>(LoadMainMenuScreen), false);
        }

        void LoadMainMenuScreen(object sender, EventArgs e) {
            ScreenManager.AddScreen(new BackgroundScreen());
            ScreenManager.AddScreen(new MainMenuScreen());
        }

        /// <summary>
        /// Darkens the game under the menu.
        /// </summary>
        public override void Draw(GameTime gameTime) {
            // Drawn before the entries, so only what is under the menu is dimmed. At full alpha,
            // 255 * 2 / 3 gives 170.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            base.Draw(gameTime);
        }
    }
}
