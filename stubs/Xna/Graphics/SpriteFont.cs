// Stand-in for XNA Framework 1.0: a font with fixed placeholder metrics (16 px a character, 32 px a line).
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public class SpriteFont
    {
        const int CharacterWidth = 16;

        SpriteFont()
        {
        }

        public int LineSpacing
        {
            get { return 32; }
        }

        public Vector2 MeasureString(string text)
        {
            string[] lines = text.Split('\n');
            int longest = 0;
            foreach (string line in lines)
            {
                longest = Math.Max(longest, line.Length);
            }
            return new Vector2(longest * CharacterWidth, lines.Length * LineSpacing);
        }

        /// <summary>
        /// The font the content manager gives for a font asset (the art is missing).
        /// </summary>
        internal static SpriteFont CreatePlaceholder()
        {
            return new SpriteFont();
        }
    }
}
