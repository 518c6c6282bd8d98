/*
 * Checks combat and scoring rules inside a running level with silenced weapons: laser parries and
 * deflections, rocket kicks, shields, fragmentation against compression, combo banking, kill
 * slow-down and a pattern's firing. The helpers place hostiles on the Z axis, spawn template
 * hostiles, fire bullets at the hero and read the managers' private pools by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameData;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Xunit;

namespace XRoad.Tests
{
	public class RuleTests
	{
		// A running level whose weapons are silenced, past any start-up invulnerability.
		static GameDriver Started()
		{
			GameDriver d = new GameDriver();
			d.ToMainMenu();
			d.StartGame(0);
			d.Silence();
			d.Frames(200);
			return d;
		}

		static Hostile Place(int i, float z)
		{
			Hostile h = Actor.AllActors.OfType<Hostile>().ElementAt(i);
			h.Location = new Vector3(0, 0, z);
			Actor.MainChars[0].Rotation = Matrix.Identity;
			return h;
		}

		static Hostile Spawn(string model)
		{
			return Hostile.Factory(new EnemyInstance
			{
				EnemyModel = model, Location = new Vector2(6, -8), Weaponry = new string[0]
			});
		}

		static object Pool(Type manager)
		{
			return manager.GetField("Items", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		}

		static Bullet Live()
		{
			return ((Bullet[])Pool(typeof(BulletManager))).Single(b => b.Active);
		}

		// Shoots a laser along Z at the hero (at the origin, facing +Z); returns it after one frame.
		static Bullet Shoot(GameDriver d, float z, string keys = "")
		{
			// The velocity points toward the origin at 5 units per second; a z of 0 gives no
			// motion, because Math.Sign returns 0.
			XRoadGame.BulletManager.SpawnBullet(new Vector3(0, 0, z), new Vector3(0, 0, -5 * Math.Sign(z)), null, 0);
			d.Keys(keys, 0);
			d.Frames(1);
			return Live();
		}

		static float Speed(GameDriver d, Bullet b)
		{
			d.Frames(1);
			// b is the bullet as Live returned it a frame earlier, so the Z change times 60 is its
			// speed in units per second.
			return (Live().Location.Z - b.Location.Z) * 60;
		}

		[Fact]
		public void LaserIsDeflectedOnlyByAFrontParryElseHitsTheHero()
		{
			using (GameDriver d = Started())
			{
				MainCharacter hero = Actor.MainChars[0];
				Hostile a = Place(0, 5), b = Place(1, -8);
				int hp = hero.Hitpoints;
				// Behind a parry: hit, then 3 s unhurt; no parry: hit; a parry past 0.45 s: no deflection.
				Shoot(d, -0.9f, "j");
				d.Frames(19);
				Assert.Equal(hp - 1, hero.Hitpoints);
				d.Frames(148);
				Shoot(d, 0.9f);
				d.Frames(19);
				Assert.Equal(hp - 1, hero.Hitpoints);
				Shoot(d, 0.9f);
				d.Frames(40);
				Assert.Equal(hp - 2, hero.Hitpoints);
				d.Keys("j", 28);
				Assert.False(Shoot(d, 0.9f).Deflected);
				d.Frames(40);

				Bullet tap = Shoot(d, 0.9f, "j");
				Assert.True(tap.Deflected);
				// The laser starts 0.9 away and moves 5/60 in the frame before it is read, so it
				// is 0.8167 out. That gives an efficiency of 1 - (0.8167 - 0.5) = 0.683 and a
				// speed of 5 × Lerp(2, 5, 0.683) ≈ 20.25.
				Assert.Equal(1f - (0.9f - 5f / 60 - 0.5f), tap.efficiency, 3);
				Assert.Equal(5 * MathHelper.Lerp(2, 5, tap.efficiency), Speed(d, tap), 1);
				d.Frames(30);
				float tapDamage = 1 - a.LifePercentage;

				a.Location = new Vector3(0, 0, -8);
				b = Place(1, 5);
				// A held parry (upper-case J) deflects at a fixed 0.1 efficiency and 10 units per
				// second, and its hit on b must do less than a quarter of the tap's damage.
				d.Keys("J", 40);
				Bullet held = Shoot(d, 0.9f);
				Assert.True(held.Deflected);
				Assert.Equal(0.1f, held.efficiency);
				Assert.Equal(10, Speed(d, held), 1);
				d.Frames(30);
				d.Keys("J", 1);
				Assert.InRange(1 - b.LifePercentage, 0.01f, tapDamage / 4);
				Assert.Equal(hp - 2, hero.Hitpoints);
			}
		}

		[Fact]
		public void RocketKickedWithinTheWindowHurtsAHostileElseHitsTheHero()
		{
			using (GameDriver d = Started())
			{
				MainCharacter hero = Actor.MainChars[0];
				Hostile a = Place(0, 5);
				Place(1, -8);
				int hp = hero.Hitpoints;
				RocketManager.SpawnRocket(new Vector3(0, 0, 1), new Vector3(0, 0, -3.5f));
				d.Keys("k", 40);
				Assert.Equal(1 - 50 / a.EnemyTemplate.Hitpoints, a.LifePercentage, 4);
				Assert.Equal(hp, hero.Hitpoints);
				// The kill halves time: the parry clip still plays after its 0.45 s window.
				d.Keys("k", 28);
				// The second kick was pressed 28 frames before this rocket spawns, so it does not
				// stop the rocket and the hero loses one point.
				RocketManager.SpawnRocket(new Vector3(0, 0, 1), new Vector3(0, 0, -3.5f));
				d.Frames(60);
				Assert.Equal(hp - 1, hero.Hitpoints);
			}
		}

		[Fact]
		public void ShieldAbsorbsOverflowsAndComesBack()
		{
			using (GameDriver d = Started())
			{
				MainCharacter hero = Actor.MainChars[0];
				Hostile s = Spawn("ShieldGrunt");
				d.Frames(1);
				s.Hurt(150, ProjectileType.Laser, hero);
				Assert.False(s.ShieldIsUp);
				Assert.Equal(1f, s.LifePercentage);
				int back = (int)(s.EnemyTemplate.ShieldReactivationTime * 60);
				d.Frames(back - 10);
				Assert.False(s.ShieldIsUp);
				d.Frames(20);
				Assert.True(s.ShieldIsUp);
				s.Hurt(100, ProjectileType.Laser, hero);
				Assert.True(s.ShieldIsUp);
				Assert.Equal(1f, s.LifePercentage);
				s.Hurt(70, ProjectileType.Laser, hero);
				Assert.False(s.ShieldIsUp);
				// Once back, the shield takes the 100 whole and breaks on the next 70, passing on
				// only 20; this implies it holds 150, like the first 150 that broke it while life
				// stayed full.
				Assert.Equal(1 - 20 / s.EnemyTemplate.Hitpoints, s.LifePercentage, 4);
				// A respawn brings the broken shield back whole.
				s.Initialize();
				Assert.True(s.ShieldIsUp);
			}
		}

		[Fact]
		public void SlashesFragmentAndKicksCompressExclusively()
		{
			using (GameDriver d = Started())
			{
				MainCharacter hero = Actor.MainChars[0];
				Hostile f = Spawn("Grunt"), c = Spawn("Grunt");
				d.Frames(1);
				f.Hurt(1000, ProjectileType.Laser, hero);
				c.Hurt(1000, ProjectileType.Laser, hero);
				Type piece = typeof(FragmentManager).GetNestedType("Fragment", BindingFlags.NonPublic);
				Func<Hostile, int> pieces = h => ((Array)Pool(typeof(FragmentManager))).Cast<object>()
					.Count(x => (bool)piece.GetField("Active").GetValue(x) && piece.GetField("Owner").GetValue(x) == h);
				for (int i = 1; i <= 11; i++)
				{
					f.Slash(hero);
					c.Kick(hero);
					// Each slash doubles the fragment count up to 1024, reached at i = 10; pieces
					// spawn only from 16 on, one per fragment.
					Assert.Equal(Math.Min(1 << i, 1024), f.FragmentationCount);
					Assert.Equal(i < 4 ? 0 : f.FragmentationCount, pieces(f));
					// Each kick adds 0.1 compression up to 1 and doubles the damage, starting from
					// 4 and capped at 2048: at i = 3 the factor is 0.3 and the damage is 16.
					Assert.Equal(Math.Min(0.1f * i, 1f), c.CompressionFactor, 4);
					Assert.Equal(Math.Min(2 << i, 2048), c.CompressionDamage);
				}
				f.Kick(hero);
				c.Slash(hero);
				Assert.True(f.IsFragmented && !f.IsCompressed && f.CompressionFactor == 0);
				Assert.True(c.IsCompressed && !c.IsFragmented && c.FragmentationCount == 1 && pieces(c) == 0);
			}
		}

		[Fact]
		public void ComboBanksPointsTimesMultiplierWhenItsWindowEnds()
		{
			using (GameDriver d = Started())
			{
				ScoreBoard board = XRoadGame.ScoreBoard;
				string zero = board.GetScoreString(0);
				for (int i = 0; i < 3; i++)
				{
					board.AddPoints(0, 100);
					d.Frames(60);
				}
				Assert.True(d.Shows("Combo x4"), string.Join("\n", d.Screen));
				d.Frames(410);
				Assert.Equal(zero, board.GetScoreString(0));
				d.Frames(20);
				// The three 100s with the counter at x4 bank 3 × 100 × 4 = 1200, but only between
				// 470 and 490 frames after the last add.
				Assert.EndsWith("001 200", board.GetScoreString(0));
				board.AddPoints(0, 50);
				// Proceed banks the open combo at once, so 50 at x1 shows within 30 frames, far
				// sooner than the window.
				board.Proceed();
				d.Frames(30);
				Assert.EndsWith("001 250", board.GetScoreString(0));
			}
		}

		[Fact]
		public void KillsSlowTimeWhichHoldsThenRecovers()
		{
			using (GameDriver d = Started())
			{
				MainCharacter hero = Actor.MainChars[0];
				Hostile last = Spawn("Grunt");
				d.Frames(1);
				Place(0, 5).Hurt(1000, ProjectileType.Laser, hero);
				Place(1, 5).Hurt(1000, ProjectileType.Laser, hero);
				// Two kills in one frame give 0.25 and a later single kill gives 0.5, as if each
				// kill halves the scale; the scale holds for at least 470 frames before
				// recovering.
				Assert.Equal(0.25f, d.Game.TimeScale);
				d.Frames(470);
				Assert.Equal(0.25f, d.Game.TimeScale);
				d.Frames(70);
				Assert.InRange(d.Game.TimeScale, 0.5f, 0.7f);
				d.Frames(100);
				Assert.Equal(1f, d.Game.TimeScale);
				last.Hurt(1000, ProjectileType.Laser, hero);
				Assert.Equal(0.5f, d.Game.TimeScale);
				d.Frames(60);
				Assert.InRange(d.Game.TimeScale, 0.8f, 0.9f);
			}
		}

		[Fact]
		public void PatternFiresItsFanWaveAfterWave()
		{
			ContentManager content = new ContentManager(new GameServiceContainer());
			string fan = content.Load<WeaponBankContent>("Content/XML/weaponbank").Weapons["Laser"].Pattern;
			Pattern p = content.Load<PatternBankContent>("Content/XML/patternbank").Patterns[fan];
			List<Vector3> shots = new List<Vector3>();
			List<float> times = new List<float>();
			float t = 0;
			Weapon.PatternState state = new Weapon.PatternState(p, 0, new Vector3(0, 0, 1), v =>
			{
				shots.Add(v);
				times.Add(t);
			});
			// Steps the pattern at 60 frames per second from t = 0 until Process returns false,
			// with a 3600-frame (60 s) guard; the callback records each shot and its time.
			for (int f = 0; state.Process(t = f / 60f) && f < 3600; f++)
			{
			}
			Assert.Equal(p.WaveCount * p.BulletPerWave, shots.Count);
			for (int i = 0; i < shots.Count; i++)
			{
				int wave = i / p.BulletPerWave;
				float late = times[i] - wave * p.SecondBetweenWave;
				Assert.True(late > 0 && late < 1.01f / 60, i + " at " + times[i]);
				float a = (wave * p.RotationBetweenWave - p.WaveApertureAngle / 2
					+ i % p.BulletPerWave * p.WaveApertureAngle / (p.BulletPerWave - 1)) * (float)Math.PI / 180;
				Vector3 aim = new Vector3((float)Math.Sin(a), 0, (float)Math.Cos(a)) * p.BulletSpeed;
				Assert.True(Vector3.Distance(aim, shots[i]) < 1e-3f, i + ": " + shots[i]);
			}
		}
	}
}
