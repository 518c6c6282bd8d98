using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameStateManagement {
    /// <summary>
    /// A popup question over the screens under it: select raises Accepted and closes the box,
    /// cancel just closes it.
    /// </summary>
    class MessageBoxScreen : GameScreen {
        const string usageText = "{ OK     | Cancel";

        string message;

        public event EventHandler<EventArgs> Accepted;

        public MessageBoxScreen(string message) {
            this.message = message;

            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        public override void HandleInput(InputState input) {
            if (input.MenuSelect) {
                if (Accepted != null)
                    Accepted(this, EventArgs.Empty);

                ExitScreen();
            } else if (input.MenuCancel) {
                ExitScreen();
            }
        }

        /// <summary>
        /// Darkens what is under the box, then the message centred on the screen with the
        /// buttons under it.
        /// </summary>
        public override void Draw(GameTime gameTime) {
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            SpriteFont font = ScreenManager.Font;
            Color color = new Color((byte)255, (byte)255, (byte)255, TransitionAlpha);

            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            Vector2 messageSize = font.MeasureString(message);
            Vector2 usageSize = font.MeasureString(usageText);
            float y = (viewport.Height - messageSize.Y - usageSize.Y) / 2;

            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.DrawString(font, message, new Vector2((viewport.Width - messageSize.X) / 2, y), color);
            ScreenManager.SpriteBatch.DrawString(font, usageText, new Vector2((viewport.Width - usageSize.X) / 2, y + messageSize.Y), color);
            ScreenManager.SpriteBatch.End();
        }
    }
}
