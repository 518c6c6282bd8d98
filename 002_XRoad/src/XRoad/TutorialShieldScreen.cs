using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XRoad
{
    /// <summary>
    /// Popup that explains shielded robots over the screens beneath it.
    /// </summary>
    class TutorialShieldScreen : XRoadBaseScreen
    {
        Texture2D ShieldTexture;
        public override void LoadGraphicsContent(bool loadAllContent)
        {
            if (loadAllContent)
            {
                // Loaded only on a full content load; Draw expects it to be set by then.
                ShieldTexture = ScreenManager.Content.Load<Texture2D>
                    (@"Content/Textures/Tuto/shield");
            }
        }
        public override void Draw(GameTime gameTime)
        {
            // Darken down any other screens that were drawn beneath this popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 4 / 5);
            Color c = new Color((byte)255,(byte)255,(byte)255,TransitionAlpha);

            // Draw the shield picture.
            ScreenManager.SpriteBatch.Begin();
            // 240 + 800 / 2 = 640, so the picture is centered on the same x as the text lines.
            ScreenManager.SpriteBatch.Draw(ShieldTexture, new Rectangle(240, 80, 800, 250), Color.White);

            // Draw the message box text.
            Center(640f, 395, "Some robots can wear a shield.");
            Center(640f, 450, "Shields block melee attacks and deflected projectiles.");

            ScreenManager.SpriteBatch.End();

            // Draw the popup contents.
            base.Draw(gameTime);
        }
    }
}
