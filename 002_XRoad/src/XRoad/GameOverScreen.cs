/*
 * Shows the end-of-game screen over a full-screen background, with a headline, both players'
 * scores and, after a two-second delay, the prompts. Input is ignored for the same two seconds.
 * After that, select resumes the level when it can continue, and cancel returns to the main menu
 * through a loading screen. Actor.Level.CanContinue decides which headline and prompts appear.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace XRoad
{
    class GameOverScreen : XRoadBaseScreen
    {
        Texture2D texBackground;

        public override void LoadGraphicsContent(bool loadAllContent)
        {
            base.LoadGraphicsContent(loadAllContent);

            if (loadAllContent)
            {
                texBackground = ScreenManager.Content.Load<Texture2D>("Content/Textures/gameover");
            }
        }

        /// <summary>
        /// Runs once the loading screen finishes, putting a background screen back together with
        /// the main menu.
        /// </summary>
        void LoadMainMenuScreen(object sender, EventArgs e)
        {
            XRoadGame.ScreenManager.AddScreen(new GameStateManagement.BackgroundScreen());
            XRoadGame.ScreenManager.AddScreen(new GameStateManagement.MainMenuScreen());
        }

        public override void HandleInput(GameStateManagement.InputState input)
        {
            if (Actor.RealTimeSeconds - StartTime < 2.0f)
            {
                return;
            }
            // Select counts only while the level can continue; otherwise the screen waits for
            // cancel.
            if (Actor.Level.CanContinue() && input.MenuSelect)
            {
                Actor.Level.Continue();
                this.ExitScreen();
            }
            else if (input.MenuCancel)
            {
                GameStateManagement.LoadingScreen.Load(XRoadGame.ScreenManager, new EventHandler<EventArgs>(LoadMainMenuScreen), false);
                this.ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);
            // TransitionAlpha fades the background with the screen's transition.
            Color col = new Color(255, 255, 255, TransitionAlpha);

            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.Draw(texBackground, fullscreen, col);


            if (Actor.Level.CanContinue())
            {
                this.Center(880.0f, 200.0f, "GAME OVER");
            }
            else
            {
                this.Center(880.0f, 150.0f, "CONGRATULATION");
                this.Center(880.0f, 200.0f, "YOU FINSISH THE GAME");
            }

            this.Center(880.0f, 270.0f, "Player 1");
            this.Center(880.0f, 300.0f, XRoadGame.ScoreBoard.GetScoreString(0));
            this.Center(880.0f, 370.0f, "Player 2");
            this.Center(880.0f, 400.0f, XRoadGame.ScoreBoard.GetScoreString(1));

            if (Actor.RealTimeSeconds - StartTime > 2.0f)
            {
                if (Actor.Level.CanContinue())
                {
                    this.Center(880.0f, 500.0f, "Press { to continue");
                }
                this.Center(880.0f, 550.0f, "Press | button to go back to main menu");
            }

            // The level's status text is optional and is drawn only when both the level and its
            // string are non-null.
            if (Actor.Level != null)
            {
                string str = Actor.Level.GetString();
                if (str != null)
                {
                    ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, str, new Vector2(100, 660), Color.White);
                }
            }


            ScreenManager.SpriteBatch.End();
        }

        /// <summary>
        /// Centers the text horizontally on X with its top at Y, drawing it in black and then in
        /// white one pixel up and left for a drop shadow. It returns the Y just below the text so
        /// lines can be stacked.
        /// </summary>
        protected override float Center(float X, float Y, string str)
        {
            Vector2 halfstr = ScreenManager.Font.MeasureString(str);

            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, str, new Vector2(X - halfstr.X * 0.5f, Y), Color.Black);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, str, new Vector2(X - halfstr.X * 0.5f - 1, Y - 1), Color.White);

            return Y + halfstr.Y;
        }
    }
}
