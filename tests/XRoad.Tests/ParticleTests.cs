/*
 * Fills the boom particle ring past its size with SlowMode on, then times how long particles of
 * two systems live across the SlowMode switch.
 */
using Microsoft.Xna.Framework;
using Particle3DSample;
using Xunit;

namespace XRoad.Tests
{
	public class ParticleTests
	{
		/// <summary>The ring drops particles past MaxParticles; real-time systems age with real time, the others with game time (SlowMode).</summary>
		[Fact]
		public void RingDropsPastMaxAndParticlesRetireOnTheirClock()
		{
			using (GameDriver d = new GameDriver())
			{
				Actor.Camera = new NewCamera();
				ParticleSystem boom = XRoadGame.BoomParticleSystem, smoke = XRoadGame.RocketSmokeParticleSystem;
				d.Game.SlowMode = true;
				for (int i = 0; i < 20; i++)
				{
					boom.AddParticle(Vector3.Zero, Vector3.Zero);
				}
				smoke.AddParticle(Vector3.Zero, Vector3.Zero);
				// After 20 adds, 16 particles are live, so the four beyond the ring's room were
				// dropped.
				Assert.Equal(16, boom.LiveParticleCount);
				d.Frames(57);
				Assert.Equal(16, boom.LiveParticleCount);
				d.Frames(5);
				Assert.Equal(0, boom.LiveParticleCount);
				Assert.Equal(1, smoke.LiveParticleCount);
				d.Game.SlowMode = false;
				// Smoke added at the start is still alive after 124 frames and gone by 130.
				d.Frames(62);
				Assert.Equal(1, smoke.LiveParticleCount);
				d.Frames(6);
				Assert.Equal(0, smoke.LiveParticleCount);
				boom.AddParticle(Vector3.Zero, Vector3.Zero);
				Assert.Equal(1, boom.LiveParticleCount);
			}
		}
	}
}
