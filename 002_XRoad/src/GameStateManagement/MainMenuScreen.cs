/*
 * Builds the five-entry main menu and maps each selection index to an action. Entries 0 and 1 set
 * the shared two-player flag on XRoadGame and then go through a loading screen that adds a
 * GameplayScreen, entries 2 and 3 do nothing, and entry 4 goes the same way as cancelling.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace GameStateManagement {
    /// <summary>
    /// The main menu screen.
    /// </summary>
    class MainMenuScreen : MenuScreen {
        public MainMenuScreen() {
            MenuEntries.Add("Play Single Player Game");
            MenuEntries.Add("Play Two Player Game");
            MenuEntries.Add("View High-Scores");
            MenuEntries.Add("Credits");
            MenuEntries.Add("Exit");
        }

        protected override void OnSelectEntry(int entryIndex) {
            switch (entryIndex) {
                case 0:
                    // The flag is written before the load starts, so it is already in place when
                    // LoadGameplayScreen constructs the gameplay screen.
                    XRoad.XRoadGame.bTwoPlayerMode = false;

                    LoadingScreen.Load(ScreenManager, new EventHandler<EventArgs>(LoadGameplayScreen), true);

                    break;
                case 1:
                    XRoad.XRoadGame.bTwoPlayerMode = true;

                    LoadingScreen.Load(ScreenManager, new EventHandler<EventArgs>(LoadGameplayScreen), true);

                    break;
                case 2:
                case 3:
                    break;
                case 4:
                    OnCancel();
                    break;
            }
        }

        /// <summary>
        /// Exiting is not immediate: a confirmation box is pushed, and only its Accepted event
        /// reaches ExitMessageBoxAccepted, which ends the game.
        /// </summary>
        protected override void OnCancel() {
            const string message = "Are you sure you want to exit the game?";

            MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen(message);

            confirmExitMessageBox.Accepted += ExitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmExitMessageBox);
        }

        void ExitMessageBoxAccepted(object sender, EventArgs e) {
            ScreenManager.Game.Exit();
        }

        void LoadGameplayScreen(object sender, EventArgs e) {
            ScreenManager.AddScreen(new GameplayScreen());
        }
    }
}
