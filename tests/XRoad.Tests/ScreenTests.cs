/*
 * Drives the game to its main menu, covers the menu with an empty screen, and checks that the menu
 * is hidden and its text is gone, then active again once the cover exits. After "j" makes the menu
 * exit, a LoadingScreen must stay until a GameplayScreen exists, which then stands alone.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;
using GameStateManagement;

namespace XRoad.Tests
{
	public class ScreenTests
	{
		sealed class Cover : GameScreen
		{
			public override void Draw(GameTime gameTime) { }
		}

		/// <summary>A non-popup hides the screen under it; LoadingScreen runs its handler only once the others are gone.</summary>
		[Fact]
		public void CoverHidesAndLoadingWaitsForTheOthers()
		{
			using (GameDriver d = new GameDriver())
			{
				d.ToMainMenu();
				GameScreen menu = d.Top;
				Cover cover = new Cover();
				XRoadGame.ScreenManager.AddScreen(cover);
				// Forty frames let the screen transitions run before states are read.
				d.Frames(40);
				Assert.Equal(ScreenState.Hidden, menu.ScreenState);
				Assert.False(d.Shows("Play Single Player Game"), string.Join("\n", d.Screen));
				cover.ExitScreen();
				d.Frames(40);
				Assert.Equal(ScreenState.Active, menu.ScreenState);
				d.Keys("j", 1);
				Assert.True(menu.IsExiting);
				int frames = 0;
				// Capping the wait at 120 frames makes a load that never finishes fail the final
				// assertion rather than hang.
				while (!XRoadGame.ScreenManager.GetScreens().Any(s => s is GameplayScreen) && frames++ < 120)
				{
					Assert.Contains(XRoadGame.ScreenManager.GetScreens(), s => s is LoadingScreen);
					d.Frames(1);
				}
				Assert.IsType<GameplayScreen>(Assert.Single(XRoadGame.ScreenManager.GetScreens()));
			}
		}
	}
}
