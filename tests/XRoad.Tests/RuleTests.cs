using System;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

namespace XRoad.Tests
{
	public class RuleTests
	{
		readonly ITestOutputHelper o;
		public RuleTests(ITestOutputHelper o) { this.o = o; }

		[Fact]
		public void Explore()
		{
			using (GameDriver d = new GameDriver())
			{
				d.ToMainMenu();
				d.StartGame(0);
				MainCharacter h = Actor.MainChars[0];
				o.WriteLine($"T={Actor.TimeSeconds} RT={Actor.RealTimeSeconds} hp={h.Hitpoints} ts={d.Game.TimeScale} actors={string.Join(",", Actor.AllActors.Select(a => a.GetType().Name))}");
				o.WriteLine($"fwd={h.Forward} loc={h.Location}");
				foreach (Hostile g in Actor.AllActors.OfType<Hostile>()) o.WriteLine($"{g.Location} {g.LifePercentage} {g.IsActive}");
				o.WriteLine(string.Join("\n", d.Screen));
			}
		}
	}
}
