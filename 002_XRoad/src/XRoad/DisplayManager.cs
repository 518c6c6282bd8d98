using Microsoft.Xna.Framework.Graphics;

namespace XRoad
{
	/// <summary>
	/// Base of the managers that draw pooled items (beams, rockets, shields, fragments, gauges):
	/// the device and the camera they share, set by XRoadGame.Initialize and GameCore.Initialize.
	/// </summary>
	abstract class DisplayManager
	{
		protected static GraphicsDevice gfxDev;
		public static Camera Camera;

		public static GraphicsDevice GraphicsDevice
		{
			set { gfxDev = value; }
		}
	}
}
