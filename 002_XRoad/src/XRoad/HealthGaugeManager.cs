using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XRoad
{
	/// <summary>
	/// Draws a life bar over each living hostile, in screen space, from its LifePercentage: full
	/// and green at full health, shrinking and turning red as it falls.
	/// </summary>
	class HealthGaugeManager : DisplayManager
	{
		const int HalfWidth = 32;
		const int Height = 6;

		static Texture2D tex = null;

		public static void Initialize()
		{
			tex = TextureManager.GetTexture(TextureManager.TextureID.HealthGauge);
		}

		public static void RenderItems()
		{
			Matrix viewProj = Camera.View * Camera.Projection;

			// Skipped while the camera matrices are still zero.
			if (viewProj.Up.LengthSquared() == 0)
				return;

			Actor.Game.spriteBatch.Begin();
			foreach (Actor actor in Actor.AllActors)
			{
				Hostile hostile = actor as Hostile;
				if (hostile == null || !hostile.Alive)
					continue;

				// Same mapping as the lock marker: a fixed 1280x720 area, 2.3 units above the
				// hostile's feet.
				Vector3 pos = Vector3.Transform(hostile.Location + Vector3.Up * 2.3f, viewProj);
				pos /= pos.Z;
				pos.Y = -pos.Y;
				pos += Vector3.One;
				pos *= 0.5f;
				pos.X *= 1280.0f;
				pos.Y *= 720.0f;

				// Below zero once the hostile is down: the bar is empty.
				float life = Math.Max(0.0f, Math.Min(1.0f, hostile.LifePercentage));
				Rectangle back = new Rectangle((int)pos.X - HalfWidth - 1, (int)pos.Y - 1, 2 * HalfWidth + 2, Height + 2);
				Rectangle gauge = new Rectangle((int)pos.X - HalfWidth, (int)pos.Y, (int)(2 * HalfWidth * life), Height);
				Actor.Game.spriteBatch.Draw(tex, back, new Color((byte)0, (byte)0, (byte)0, (byte)160));
				Actor.Game.spriteBatch.Draw(tex, gauge, new Color((byte)(255.0f * (1.0f - life)), (byte)(255.0f * life), (byte)0));
			}
			Actor.Game.spriteBatch.End();
		}
	}
}
