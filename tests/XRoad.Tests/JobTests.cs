using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;
using GameStateManagement;

namespace XRoad.Tests
{
	public class JobTests
	{
		/// <summary>
		/// This is the score line of a player with no points, as both the panels and the score
		/// board print it: six groups of three digits.
		/// </summary>
		const string Zero = "Score: 000 000 000 000 000 000";

		static void See(GameDriver d, string text)
		{
			// Joining the lines lets the text be found anywhere in the frame, and a failed assert
			// prints the whole frame.
			Assert.Contains(text, string.Join("\n", d.Screen));
		}

		static Hostile[] Active()
		{
			return Actor.AllActors.OfType<Hostile>().Where(h => h.IsActive).ToArray();
		}

		[Fact]
		public void StartShowsTheMenu()
		{
			using (GameDriver d = new GameDriver())
			{
				d.ToMainMenu();
				// The bracketed colour is printed after the text drawn with it; the menu draws its
				// selected entry this way, as the Exit check after four moves down also shows.
				Assert.True(d.Shows("Play Single Player Game [255,255,0]"), string.Join("\n", d.Screen));
				d.StartGame(0);
				Assert.IsType<GameplayScreen>(d.Top);
				Assert.True(d.Shows("Phase 1"), string.Join("\n", d.Screen));
			}
		}

		// Back asks before exiting; B keeps the menu; Exit then A leaves the game.
		[Fact]
		public void ExitAsksAndLeavesOnYes()
		{
			using (GameDriver d = new GameDriver())
			{
				d.ToMainMenu();
				d.Keys("\u001b");
				See(d, "Are you sure you want to exit the game?");
				d.Keys("k");
				Assert.IsType<MainMenuScreen>(d.Top);
				Assert.False(d.Shows("Are you sure"));
				d.Keys("ssss");
				See(d, "Exit [255,255,0]");
				d.Keys("j");
				See(d, "Are you sure you want to exit the game?");
				Assert.False(d.Game.ExitRequested);
				d.Keys("j");
				Assert.True(d.Game.ExitRequested);
			}
		}

		// Three slashes of A down a grunt; its points are banked when the combo window ends.
		[Fact]
		public void SlashingAGruntScores()
		{
			using (GameDriver d = new GameDriver())
			{
				d.ToMainMenu();
				d.StartGame(0);
				See(d, "Phase 1 - Grunts");
				Assert.Equal("Phase 1 - Grunts", Actor.Level.GetString());
				Hostile grunt = Active()[0];
				// Puts the hero two units short of the grunt along Z, within reach of the slashes.
				Actor.MainChars[0].Location = grunt.Location - new Vector3(0, 0, 2);
				d.Keys("w", 12);
				d.Keys("jjj");
				Assert.False(grunt.IsActive);
				See(d, "Combo x1");
				Assert.Equal(Zero, XRoadGame.ScoreBoard.GetScoreString(0));
				// After 480 frames the combo window has closed, and only then does the grunt's 100
				// reach the board at the x1 multiplier.
				d.Frames(480);
				Assert.Equal("Score: 000 000 000 000 000 100", XRoadGame.ScoreBoard.GetScoreString(0));
				See(d, "Score: 000 000 000 000 000 100");
				Assert.Single(Active());
			}
		}

		// The second entry brings a second hero on pad two and its own score panel.
		[Fact]
		public void TwoPlayersHaveTwoHeroesAndPanels()
		{
			using (GameDriver d = new GameDriver())
			{
				d.ToMainMenu();
				d.StartGame(1);
				MainCharacter one = Actor.MainChars[0], two = Actor.MainChars[1];
				Assert.NotNull(two);
				Assert.Equal(2, d.Screen.Count(l => l.StartsWith(Zero)));
				Vector3 at1 = one.Location, at2 = two.Location;
				// Keys t and f reach only pad two: hero one keeps its exact place while hero two
				// moves more than half a unit.
				d.Keys("tf");
				Assert.Equal(at1, one.Location);
				Assert.True(Vector3.Distance(at2, two.Location) > 0.5, two.Location.ToString());
			}
		}

		// Start pauses the world (a held stick moves nothing); resume; quit with A to the menu.
		[Fact]
		public void PauseStopsTheWorldAndQuitsToMenu()
		{
			using (GameDriver d = new GameDriver())
			{
				d.ToMainMenu();
				d.StartGame(0);
				MainCharacter hero = Actor.MainChars[0];
				d.Keys("\r");
				Assert.IsType<PauseMenuScreen>(d.Top);
				See(d, "Resume Game");
				Vector3 at = hero.Location;
				d.Keys("A", 60);
				Assert.Equal(at, hero.Location);
				d.Keys("A");
				d.Keys("j", 40);
				Assert.IsType<GameplayScreen>(d.Top);
				d.Keys("a");
				Assert.NotEqual(at, hero.Location);
				d.Keys("\r");
				d.Keys("s");
				See(d, "Quit Game [255,255,0]");
				d.Keys("j");
				See(d, "Are you sure you want to quit this game?");
				d.Keys("j", 60);
				Assert.IsType<MainMenuScreen>(d.Top);
				See(d, "Play Single Player Game");
				Assert.DoesNotContain(d.Game.Components, c => c is GameCore);
			}
		}

		// With the hero down: GAME OVER with the scores; A continues the phase, B goes to the menu.
		[Fact]
		public void GameOverContinuesOrQuits()
		{
			using (GameDriver d = new GameDriver())
			{
				d.ToMainMenu();
				d.StartGame(0);
				MainCharacter hero = Actor.MainChars[0];
				// The first round continues with A (j) and the second quits with B (k), both from
				// the same restarted phase.
				foreach (char key in "jk")
				{
					d.HeroDown();
					Assert.Null(Actor.MainChars[0]);
					d.Frames(130);
					See(d, "GAME OVER");
					See(d, "Press { to continue");
					Assert.Equal(2, d.Screen.Count(l => l == Zero));
					d.Keys(key.ToString(), 60);
					if (key == 'j')
					{
						Assert.IsType<GameplayScreen>(d.Top);
						// Continue brings back the same hero object at 4 hit points and restarts
						// the phase's two grunts.
						Assert.Same(hero, Actor.MainChars[0]);
						Assert.Equal(4, hero.Hitpoints);
						Assert.Contains(hero, Actor.AllActors);
						Assert.Equal(2, Active().Length);
						See(d, "Phase 1 - Grunts");
					}
				}
				Assert.IsType<MainMenuScreen>(d.Top);
				See(d, "Play Single Player Game");
			}
		}
	}
}
