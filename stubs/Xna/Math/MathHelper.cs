// Stand-in for XNA Framework 1.0: MathHelper.
using System;

namespace Microsoft.Xna.Framework
{
    public static class MathHelper
    {
        public const float TwoPi = (float)(Math.PI * 2.0);
        public const float PiOver4 = (float)(Math.PI / 4.0);

        public static float Lerp(float value1, float value2, float amount)
        {
            return value1 + (value2 - value1) * amount;
        }

        public static float Min(float value1, float value2)
        {
            return Math.Min(value1, value2);
        }

        /// <summary>
        /// Cubic ease from value1 to value2, amount clamped to [0, 1].
        /// </summary>
        public static float SmoothStep(float value1, float value2, float amount)
        {
            float t = Math.Clamp(amount, 0f, 1f);
            return value1 + (value2 - value1) * (t * t * (3f - 2f * t));
        }
    }
}
