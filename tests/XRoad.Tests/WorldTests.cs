using System;
using System.Collections.Generic;
using System.Linq;
using GameData;
using Microsoft.Xna.Framework;
using Xunit;

namespace XRoad.Tests
{
	public class WorldTests
	{
		// A running first phase with its weapons silenced; its two grunts are returned.
		static GameDriver Started(out Hostile a, out Hostile b)
		{
			GameDriver d = new GameDriver();
			d.ToMainMenu();
			d.StartGame(0);
			d.Silence();
			d.Frames(30);
			Hostile[] phase = Actor.AllActors.OfType<Hostile>().ToArray();
			a = phase[0];
			b = phase[1];
			return d;
		}

		static void Until(GameDriver d, Func<bool> done)
		{
			for (int i = 0; i < 600 && !done(); i++)
			{
				d.Frames(1);
			}
			Assert.True(done());
		}

		static Hostile Spawn(string model)
		{
			return Hostile.Factory(new EnemyInstance(new Vector2(6, 8), model, false, new string[0], 0));
		}

		[Fact]
		public void ActorsJoinAtTheNextUpdateOnceAndLeaveWhenDestroyed()
		{
			Hostile a, b;
			using (GameDriver d = Started(out a, out b))
			{
				MainCharacter hero = Actor.MainChars[0];
				Assert.Single(Actor.AllActors, x => x == hero);
				Hostile h = Spawn("Grunt");
				Assert.Contains(h, Actor.ActorsToBeAdded);
				Assert.DoesNotContain(h, Actor.AllActors);
				d.Frames(1);
				Assert.Single(Actor.AllActors, x => x == h);
				Assert.Empty(Actor.ActorsToBeAdded);

				// Walking 30 frames at 4.3 a second covers 2.15: the hero moves once a frame.
				Vector3 start = hero.Location;
				d.Keys("D", 30);
				d.Keys("D", 1);
				Assert.InRange(Vector3.Distance(start, hero.Location), 2.0f, 2.3f);

				h.Destroy();
				Assert.Contains(h, Actor.AllActors);
				d.Frames(1);
				Assert.DoesNotContain(h, Actor.AllActors);
			}
		}

		[Fact]
		public void SlashedFragmentsStrikeTheLockedTargetForTheHero()
		{
			Hostile a, b;
			using (GameDriver d = Started(out a, out b))
			{
				MainCharacter hero = Actor.MainChars[0];
				a.Die(false, hero);
				for (int i = 0; i < 4; i++)
				{
					a.Slash(hero);
				}
				FragmentManager.Disperse(null, new LinkedList<Actor>(new Actor[] { b }), hero);
				Until(d, () => !b.IsActive);
				// 15 balls of 2 down the 30 hit points, each worth a point: (100 + 115) x 2.
				Assert.Equal(0f, b.LifePercentage);
				Until(d, () => XRoadGame.ScoreBoard.GetScoreString(0).EndsWith("000 430"));
			}
		}

		[Fact]
		public void ThrownFragmentsWearARaisedShieldDown()
		{
			Hostile a, b;
			using (GameDriver d = Started(out a, out b))
			{
				MainCharacter hero = Actor.MainChars[0];
				Hostile s = Spawn("ShieldGrunt");
				a.Die(false, hero);
				b.Die(false, hero);
				d.Frames(1);
				Assert.True(s.ShieldIsUp);
				for (int i = 0; i < 7; i++)
				{
					a.Slash(hero);
				}
				FragmentManager.Disperse(null, new LinkedList<Actor>(new Actor[] { s }), hero);
				Until(d, () => !s.IsActive);
				Assert.False(s.ShieldIsUp);
			}
		}

		[Fact]
		public void HeldBNextToACompressedHostileHurlsItAsMegaAtTheOneAhead()
		{
			Hostile a, b;
			using (GameDriver d = Started(out a, out b))
			{
				MainCharacter hero = Actor.MainChars[0];
				a.Die(false, hero);
				for (int i = 0; i < 3; i++)
				{
					a.Kick(hero);
				}
				Assert.Equal(16f, a.CompressionDamage);
				// 1.5 from the compressed one, roughly facing the other: the hero turns to it and
				// locks while B is held, and throws on release.
				hero.Location = a.Location + new Vector3(1.5f, 0, 0);
				Vector3 ahead = b.Location - hero.Location;
				hero.Rotation = Matrix.CreateRotationY((float)Math.Atan2(ahead.X, ahead.Z) - 0.3f);
				d.Keys("K", 150);
				Assert.True(b.Locked);
				d.Keys("K", 2);
				Assert.False(a.Alive);
				Until(d, () => b.LifePercentage < 1);
				Assert.Equal(14f / 30, b.LifePercentage, 4);
				// The kill is worth 100 + 1024: (100 + 1124) x 2.
				b.Die(false, hero);
				Until(d, () => XRoadGame.ScoreBoard.GetScoreString(0).EndsWith("002 448"));
			}
		}
	}
}
