// Stand-in for XNA Framework 1.0: GameTime.
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Unlike XNA's GameTime, this one has no ElapsedRealTime or IsRunningSlowly.
    /// </summary>
    public class GameTime
    {
        TimeSpan totalRealTime;
        TimeSpan totalGameTime;
        TimeSpan elapsedGameTime;

        public GameTime(TimeSpan totalRealTime, TimeSpan totalGameTime, TimeSpan elapsedGameTime)
        {
            this.totalRealTime = totalRealTime;
            this.totalGameTime = totalGameTime;
            this.elapsedGameTime = elapsedGameTime;
        }

        public TimeSpan TotalRealTime { get { return totalRealTime; } }
        public TimeSpan TotalGameTime { get { return totalGameTime; } }
        public TimeSpan ElapsedGameTime { get { return elapsedGameTime; } }
    }
}
