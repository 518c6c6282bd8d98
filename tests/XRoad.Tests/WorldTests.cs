using System;
using System.Linq;
using System.Reflection;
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

				// An entity made and destroyed within one pass never joins the entities.
				Camera c = new NewCamera();
				c.Destroy();
				d.Frames(1);
				Assert.DoesNotContain(c, Entity.AllEntities);
			}
		}

		[Fact]
		public void HeldAFacingAShieldSendsThePiecesOfASlashedGruntToWearItDown()
		{
			Hostile a, b;
			using (GameDriver d = Started(out a, out b))
			{
				MainCharacter hero = Actor.MainChars[0];
				Hostile s = Spawn("ShieldGrunt");
				d.Frames(1);
				// The grunt to cut ahead of the hero, the shielded one straight beyond it.
				b.Location = new Vector3(-20, 0, -20);
				hero.Location = a.Location - new Vector3(0, 0, 2);
				s.Location = a.Location + new Vector3(0, 0, 4);
				d.Keys("w", 12);
				d.Keys("jjjjjjj");
				Assert.True(a.IsFragmented);
				FieldInfo shield = typeof(Hostile).GetField("ShieldHitpoints", BindingFlags.NonPublic | BindingFlags.Instance);
				Assert.Equal(150f, shield.GetValue(s));
				// Pressing A for the hold cuts once more.
				d.Keys("J", 150);
				Assert.True(s.Locked);
				int pieces = a.FragmentationCount;
				d.Keys("J", 2);
				d.Frames(300);
				Assert.Equal(150f - 2 * pieces, shield.GetValue(s));
				Assert.True(s.ShieldIsUp);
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
