using System;
using System.Linq;
using System.Reflection;
using Xunit;
using GameData;
using GameStateManagement;

namespace XRoad.Tests
{
	public class LevelTests
	{
		static Hostile[] Hostiles()
		{
			return Actor.AllActors.OfType<Hostile>().ToArray();
		}

		// Downs the active hostiles as a kill does and steps until the next phase or the end.
		static void ClearPhase(GameDriver d)
		{
			string phase = Actor.Level.GetString();
			foreach (Hostile h in Hostiles().Where(h => h.IsActive))
			{
				h.Die(false, Actor.MainChars[0]);
			}
			for (int i = 0; i < 600 && Actor.Level.GetString() == phase && Actor.Level.CanContinue(); i++)
			{
				d.Frames(1);
			}
		}

		// The phase's popup is the only one on top; A passes it.
		static void PassTutorial(GameDriver d, Type popup)
		{
			Assert.IsType(popup, d.Top);
			Assert.Single(XRoadGame.ScreenManager.GetScreens(), s => s is XRoadBaseScreen);
			d.Frames(60);
			d.Keys("j", 30);
			Assert.IsType<GameplayScreen>(d.Top);
		}

		// The hero goes down; the game over comes at once and stops the world.
		static void GameOver(GameDriver d)
		{
			d.HeroDown();
			d.Frames(130);
			Assert.True(Actor.Level.CanContinue());
			Assert.True(d.Shows("GAME OVER"), string.Join("\n", d.Screen));
		}

		static void AssertPhase(string name, int hostiles)
		{
			Assert.Equal(name, Actor.Level.GetString());
			Hostile[] all = Hostiles();
			Assert.Equal(hostiles, all.Length);
			Assert.All(all, h => Assert.True(h.IsActive));
		}

		[Fact]
		public void PhasesRunInOrderWithTheirPopupsThenCongratulate()
		{
			using (GameDriver d = new GameDriver())
			{
				// Bad data in the first phase: an unknown template gives no hostile and is skipped.
				var phases = d.Game.ContentManager.Load<GamePhaseContent>("Content/XML/gamephasebank").GamePhases;
				GamePhase p1 = phases["Phase 1 - Grunts"];
				phases[p1.Name] = new GamePhase(p1.Name, p1.Enemies.Append(new EnemyInstance(p1.Enemies[0].Location, "NoSuchModel", false, new string[0], 0)).ToArray());
				d.ToMainMenu();
				d.StartGame(0);
				MainCharacter hero = Actor.MainChars[0];
				AssertPhase("Phase 1 - Grunts", 2);
				Hostile[] first = Hostiles();

				ClearPhase(d);
				PassTutorial(d, typeof(TutorialRocketScreen));
				AssertPhase("Phase 2 - Rockets", 3);
				Assert.Empty(Hostiles().Intersect(first));
				Assert.Equal("Score: 000 000 000 000 000 400", XRoadGame.ScoreBoard.GetScoreString(0));

				ClearPhase(d);
				PassTutorial(d, typeof(TutorialShieldScreen));
				AssertPhase("Phase 3 - Shield", 3);
				Hostile[] third = Hostiles();

				GameOver(d);
				d.Keys("j", 30);
				Assert.Same(hero, Actor.MainChars[0]);
				Assert.Equal(4, hero.Hitpoints);
				Assert.Single(Actor.AllActors, a => a == hero);
				AssertPhase("Phase 3 - Shield", 3);
				Assert.Empty(Hostiles().Intersect(third));
				Assert.IsType<GameplayScreen>(d.Top);

				// Two of them respawn: they must neither hold the phase nor come back in the next.
				ClearPhase(d);
				PassTutorial(d, typeof(TutorialLieutenantScreen));
				AssertPhase("Phase 4 - Lieutenant", 3);

				// Down in the pause after the last phase: Continue ends the game.
				foreach (Hostile h in Hostiles().Where(h => h.IsActive))
				{
					h.Die(false, hero);
				}
				d.Frames(2);
				GameOver(d);
				d.Keys("j", 30);
				Assert.IsType<GameOverScreen>(d.Top);
				Assert.False(Actor.Level.CanContinue());
				Assert.True(d.Shows("CONGRATULATION"), string.Join("\n", d.Screen));
			}
		}

		// Down in the pause after a cleared phase: Continue goes on to the next phase.
		[Fact]
		public void GameOverAfterAClearedPhaseContinuesWithTheNext()
		{
			using (GameDriver d = new GameDriver())
			{
				d.ToMainMenu();
				d.StartGame(0);
				foreach (Hostile h in Hostiles())
				{
					h.Die(false, Actor.MainChars[0]);
				}
				d.Frames(2);
				GameOver(d);
				d.Keys("j", 30);
				PassTutorial(d, typeof(TutorialRocketScreen));
				AssertPhase("Phase 2 - Rockets", 3);
			}
		}

		// The pieces of a grunt being cut, left waiting at the game over, go with Continue.
		[Fact]
		public void ContinueLeavesNoPiecesOfThePhase()
		{
			using (GameDriver d = new GameDriver())
			{
				d.ToMainMenu();
				d.StartGame(0);
				Hostile grunt = Hostiles()[0];
				grunt.Die(false, Actor.MainChars[0]);
				for (int i = 0; i < 4; i++)
				{
					grunt.Slash(Actor.MainChars[0]);
				}
				GameOver(d);
				d.Keys("j", 30);
				AssertPhase("Phase 1 - Grunts", 2);
				Array pieces = (Array)typeof(FragmentManager).GetField("Items", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
				Assert.DoesNotContain(pieces.Cast<object>(), p => (bool)p.GetType().GetField("Active").GetValue(p));
			}
		}
	}
}
