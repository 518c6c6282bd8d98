/*
 * Draws a tutorial overlay: the screen behind is darkened, a lieutenant portrait sits on the left,
 * and four text lines at x 640 describe a tougher robot type.
 */
namespace XRoad
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    class TutorialLieutenantScreen : XRoadBaseScreen
    {
        private Texture2D LieutenantTexture;
        
        public override void LoadGraphicsContent(bool loadAllContent)
        {
            // The portrait is loaded only when all content is being loaded.
            if (loadAllContent)
            {
                LieutenantTexture = ScreenManager.Content.Load<Texture2D>("Content/Textures/Tuto/lieutenant");
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // The background is darkened with four fifths of the current transition alpha.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 4 / 5);

            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.Draw(LieutenantTexture, new Rectangle(100, 80, 200, 500), Color.White);

            Center(640, 265, "Beware this kind of robot:");
            Center(640, 350, "They can hold more weapons.");
            Center(640, 380, "They are more resistant.");
            Center(640, 410, "They can NOT be damaged by melee attacks.");
         
            ScreenManager.SpriteBatch.End();
            // The base draw runs after this screen's sprite batch has ended.
            base.Draw(gameTime);
        }


    }
}
