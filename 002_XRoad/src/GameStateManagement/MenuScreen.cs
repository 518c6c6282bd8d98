using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameStateManagement {
    /// <summary>
    /// A list of entries, one selected: MenuUp and MenuDown move the selection (wrapping round),
    /// MenuSelect chooses it, MenuCancel goes back.
    /// </summary>
    abstract class MenuScreen : GameScreen {
        List<string> menuEntries = new List<string>();
        int selectedEntry = 0;

        protected List<string> MenuEntries {
            get { return menuEntries; }
        }

        public MenuScreen() {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void HandleInput(InputState input) {
            if (input.MenuUp) {
                selectedEntry--;

                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
            }

            if (input.MenuDown) {
                selectedEntry++;

                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
            }

            if (input.MenuSelect)
                OnSelectEntry(selectedEntry);
            else if (input.MenuCancel)
                OnCancel();
        }

        protected abstract void OnSelectEntry(int entryIndex);

        /// <summary>
        /// By default, going back leaves the menu.
        /// </summary>
        protected virtual void OnCancel() {
            ExitScreen();
        }

        /// <summary>
        /// The entries one under the other, from the upper left, above where a message box
        /// comes; the selected one in yellow, the others in white. They fade with the transition.
        /// </summary>
        public override void Draw(GameTime gameTime) {
            SpriteFont font = ScreenManager.Font;
            Vector2 position = new Vector2(100, 150);

            ScreenManager.SpriteBatch.Begin();

            for (int i = 0; i < menuEntries.Count; i++) {
                Color color = (i == selectedEntry) ? Color.Yellow : Color.White;
                color = new Color(color.R, color.G, color.B, TransitionAlpha);

                ScreenManager.SpriteBatch.DrawString(font, menuEntries[i], position, color);

                position.Y += font.LineSpacing;
            }

            ScreenManager.SpriteBatch.End();
        }
    }
}
