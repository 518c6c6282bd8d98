using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using GameStateManagement;

namespace XRoad.Tests
{
	/// <summary>
	/// Starts XRoadGame as Program does, steps its frames (1/60 s each) and types keys on its pads
	/// through the stand-in's keyboard feed (README's keys).
	/// </summary>
	sealed class GameDriver : IDisposable
	{
		public readonly XRoadGame Game;

		/// <summary>
		/// The program starts one game a run; each test starts its own, so what a game leaves in
		/// statics goes first: the clocks (the first screens time from them), actors still queued,
		/// and the models ModelManager loads once.
		/// </summary>
		public GameDriver()
		{
			Actor.RealTimeSeconds = Actor.TimeSeconds = 0;
			Actor.ActorsToBeAdded.Clear();
			((System.Collections.IDictionary)typeof(ModelManager).GetField("ModelDictionnary",
				System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
			Game = new XRoadGame();
			Game.Tick();
		}

		public void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				Game.Tick();
			}
		}

		/// <summary>
		/// Types each key, then lets the frames run (a lower-case key holds for 12 frames).
		/// </summary>
		public void Keys(string keys, int framesAfterEach = 20)
		{
			foreach (char c in keys)
			{
				KeyFeed.Push(c);
				Frames(framesAfterEach);
			}
		}

		public List<string> Screen
		{
			get { return XRoadGame.Device.LastFrame; }
		}

		public bool Shows(string text)
		{
			return Screen.Any(line => line.Contains(text));
		}

		public GameScreen Top
		{
			get { return XRoadGame.ScreenManager.GetScreens().Last(); }
		}

		/// <summary>
		/// Team screen, then title screen, each passed with A, to the main menu.
		/// </summary>
		public void ToMainMenu()
		{
			Frames(60);
			Keys("jj", 60);
		}

		/// <summary>
		/// From the main menu: choose the entry at index, wait for the loading and the level.
		/// </summary>
		public void StartGame(int entry)
		{
			Keys(new string('s', entry));
			Keys("j", 180);
		}

		/// <summary>
		/// Stops every weapon of the phase and clears the shots in flight, so that a test's own
		/// shots and hits are the only ones.
		/// </summary>
		public void Silence()
		{
			foreach (Weapon w in Actor.AllActors.OfType<Weapon>())
			{
				w.Stuck = true;
				w.StopPattern();
			}
			BulletManager.Clear();
			RocketManager.Clear();
		}

		/// <summary>
		/// Hero one takes hit after hit until it goes down (the game over comes at once).
		/// </summary>
		public void HeroDown()
		{
			MainCharacter hero = Actor.MainChars[0];
			hero.Hitpoints = 1;
			for (int i = 0; i < 300 && Actor.MainChars[0] != null; i++)
			{
				hero.TestDamages();
				Frames(1);
			}
		}

		public void Dispose()
		{
			Game.Dispose();
		}
	}
}
