/*
 * Tutorial and credit screens are built as popups on a shared base. The base ignores input for the
 * first second after construction. After that, a menu select raises Accepted and closes the
 * screen. The base Draw adds a blinking prompt in the bottom-right corner, and subclasses call it
 * after their own batch so the prompt appears on top.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameStateManagement;

namespace XRoad
{
	class XRoadBaseScreen : GameStateManagement.GameScreen
	{
		public event EventHandler<EventArgs> Accepted;

		string message;
		/// <summary>
		/// Real time at construction; HandleInput and Draw compare against it to hold off both
		/// dismissal and the prompt for one second.
		/// </summary>
		protected float StartTime;

		public XRoadBaseScreen()
		{
			IsPopup = true;

			message = "{ button to continue";

			TransitionOnTime = TimeSpan.FromSeconds(0.0);
			// Screens appear instantly and fade out over 0.2 seconds.
			TransitionOffTime = TimeSpan.FromSeconds(0.2);
			
			StartTime = Actor.RealTimeSeconds;
		}

		public override void HandleInput(InputState input)
		{
			// un peu pas regardable
			if (Actor.RealTimeSeconds - StartTime < 1.0f)
				return;
		
			if (input.MenuSelect)
			{
				// Raise the accepted event, then exit the message box.
				if (Accepted != null)
					Accepted(this, EventArgs.Empty);

				ExitScreen();
			}
		}
		
		public override void Draw(GameTime gameTime)
		{
			Viewport Viewport = ScreenManager.GraphicsDevice.Viewport;
			Vector2 ViewportSize = new Vector2(Viewport.Width, Viewport.Height);
			Vector2 TextSize = ScreenManager.Font.MeasureString(message);
			// Bottom-right placement with a 32 px right and 16 px bottom margin, e.g. a 1280×720
			// viewport and 200×30 text gives (1048, 674).
			Vector2 TextPosition = ViewportSize - new Vector2(32,16) - TextSize;

			Color color = new Color(255, 255, 255, TransitionAlpha);

			ScreenManager.SpriteBatch.Begin();
			
			// After the first second the prompt shows only during even whole seconds of total real
			// time, so it blinks once per second.
			if (Actor.RealTimeSeconds - StartTime >= 1.0f)
				if ((((int)gameTime.TotalRealTime.TotalSeconds) % 2) == 0)
					ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, message, TextPosition, color);
			
			ScreenManager.SpriteBatch.End();
		}
		
		/// <summary>
		/// Draws str centred horizontally on X with its top at Y and returns the Y just below it,
		/// so lines can be stacked; it must be called between SpriteBatch Begin and End.
		/// </summary>
		protected virtual float Center(float X, float Y, string str)
		{
			Viewport Viewport = ScreenManager.GraphicsDevice.Viewport;
			Vector2 TextSize = ScreenManager.Font.MeasureString(str);
			
			ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, str, new Vector2(X - TextSize.X * 0.5f, Y), Color.White);
			
			return Y + TextSize.Y;
		}
	}

	class TutorialRocketScreen : XRoadBaseScreen
    {
		private Texture2D RocketTexture;

		public override void LoadGraphicsContent(bool loadAllContent)
		{
			if (loadAllContent)
				RocketTexture = ScreenManager.Content.Load<Texture2D>("Content/Textures/Tuto/rocket");
		}

		public override void Draw(GameTime gameTime)
		{
			// Darkens the screens beneath to four fifths of the transition alpha, e.g. 255 becomes
			// 204.
			ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 4 / 5);
			Color color = new Color(255, 255, 255, TransitionAlpha);

			ScreenManager.SpriteBatch.Begin();

			// Fixed pixel coordinates centred on X = 640; the returned Y values are not used.
			Center(640, 265, "Enemies can also shoot rockets.");

			Center(640, 325, "Deflect them by kicking them (using |)");
			Center(640, 385, "If needed, you can use melee attacks ({ or |)");
			Center(640, 415, "but it is not very powerfull.");

			// RocketTexture is set only when LoadGraphicsContent runs with loadAllContent true.
			ScreenManager.SpriteBatch.Draw(RocketTexture, new Rectangle(100, 80, 200, 500), Color.White);

			ScreenManager.SpriteBatch.End();

			// Called after End because the base Draw opens its own SpriteBatch.
			base.Draw(gameTime);
		}
	}
	
	class TeamScreen : XRoadBaseScreen
    {
		private Texture2D TeamTexture;

		public override void LoadGraphicsContent(bool loadAllContent)
		{
			if (loadAllContent)
				TeamTexture = ScreenManager.Content.Load<Texture2D>("Content/Textures/teamscreen");
		}

		public override void Draw(GameTime gameTime)
		{
			Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
			// The image is stretched over the whole viewport whatever its aspect ratio.
			Rectangle teamRect = new Rectangle(0, 0, viewport.Width, viewport.Height);

			Color color = new Color(255, 255, 255, TransitionAlpha);

			ScreenManager.SpriteBatch.Begin();

			ScreenManager.SpriteBatch.Draw(TeamTexture, teamRect, color);

			ScreenManager.SpriteBatch.End();

			base.Draw(gameTime);
		}
	}
}
