/*
 * Tracks one player's score with a combo. Awarded points gather in a pending pool whose multiplier
 * doubles with each further award. When the combo timer runs out, the pool times the multiplier is
 * added to score. Update counts that timer down and Proceed shortens it. Draw eases the shown
 * score toward the real one and shows the combo and a hitpoint gauge, so it must run inside an
 * open SpriteBatch.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XRoad
{
    public class PlayerScore
    {
        public PlayerScore(int Index)
        {
            this.Index = Index;
        }

        public long score;
        long display;
        long comboCumul;
        float ComboTime;
        long multiplicateur; // Combo.
        public int Hitpoints = 4;
        int Index;
        float ComboZoomStartTime;

        public void Reset()
        {
            score = 0;
            display = 0;
            multiplicateur = 0;
            comboCumul = 0;
        }

        public void AddPoints(int points)
        {
            comboCumul += points;
            // Each award restarts the timer at 8 in RealdT units. Three awards of 100 give a pool
            // of 300 with multiplier 4, which banks 1200.
            ComboTime = 8;
            if (multiplicateur == 0)
            {
                multiplicateur = 1;
            }
            else
            {
                multiplicateur *= 2;
            }
            ComboZoomStartTime = Actor.RealTimeSeconds;
        }

        public void Update()
        {
            if (multiplicateur != 0)
            {
                // The timer only runs while a combo is open.
                ComboTime -= Actor.RealdT;
                if (ComboTime <= 0)
                {
                    score += comboCumul * multiplicateur;
                    multiplicateur = 0;
                    comboCumul = 0;
                }
            }
        }

        public void Proceed()
        {
            // Caps the remaining combo time at 0.5, so an open combo banks within half a second of
            // further updates.
            if (ComboTime > 0.5f) ComboTime = 0.5f;
            Update();
        }

        public void Draw(float oX, float oY, Color TextColor)
        {
            long tmp = score - display;
            if (tmp > 100)
            {
                // Large gaps close 30% per call and small ones close at once: with score 1000 and
                // display 0, the display shows 300, then 510, and so on until the gap is 100 or
                // less.
                tmp = tmp * 3 / 10;
            }
            display += tmp;

            string Buffer = string.Format("Score: {0:000 000 000 000 000 000}", display);
            TextColor = Color.White;
            Write(Buffer, oX, oY, TextColor, 1);

            if (multiplicateur != 0)
            {
                Buffer = string.Format("Points {0:000000000}", comboCumul);
                Write(Buffer, oX, oY + 36, TextColor, 1);

                // z reaches 1 half a second after the last award. Over that time the combo label
                // shrinks from 4x to 1x and its blue channel rises from 0 to 255, turning it from
                // yellow to white.
                float z = (Actor.RealTimeSeconds - ComboZoomStartTime) * 2;
                if (z > 1.0f) z = 1.0f;
                Buffer = string.Format("Combo x{0}", multiplicateur);
                float zoom = MathHelper.Lerp(4, 1, z);
                byte ColorCoef = (byte)MathHelper.Lerp(0, 255, z);
                TextColor = new Color(255, 255, ColorCoef);
                Write(Buffer, oX, oY + 18, TextColor, zoom);
            }
            if (Index == 0)
            {
                // Picks the gauge texture by offset from Vitalite00: at 4 hitpoints, player 0 uses
                // offset 16 and player 1 uses offset 21.
                TextureManager.TextureID Key = TextureManager.TextureID.Vitalite00 + 20 - Hitpoints;
                Actor.Game.spriteBatch.Draw(TextureManager.GetTexture(Key), new Vector2(0, 624), Color.White);
            }
            else
            {
                TextureManager.TextureID Key = TextureManager.TextureID.Vitalite00 + 25 - Hitpoints;
                Actor.Game.spriteBatch.Draw(TextureManager.GetTexture(Key), new Vector2(1024, 624), Color.White);
            }
        }

        void Write(string str, float oX, float oY, Color TextColor, float zoom)
        {
            Vector2 size = Actor.Game.GameFont.MeasureString(str) * 0.75f * zoom;
            Actor.Game.spriteBatch.DrawString(Actor.Game.GameFont, str, new Vector2(oX - size.X * 0.5f, oY - size.Y * 0.5f), TextColor,
                        0.0f, Vector2.Zero, 0.75f * zoom, SpriteEffects.None, 0.0f);
        }
    }
}
