using GameData;

namespace XRoad
{
    /// <summary>
    /// Deflection ranges in use: a kick within 0.5 sends the rocket back at 5 times its speed, at
    /// 1.5 at 2 times, and a rocket nearer than 0.15 always hits.
    /// </summary>
    public class GameDesignConstants
    {
        public const float GruntDesactivationTime = 8f;
        public const float SlowDownDuration = 8f;
        public const float ComboDuration = 8f;
        /// <summary>
        /// Half speed while slow-down is active.
        /// </summary>
        public const float SlowDownFactor = 0.5f;
        public const int GruntScorePoint = 100;
        public const int LieutenantScorePoint = 300;
        /// <summary>
        /// Hit points a main character starts with.
        /// </summary>
        public const int MainCharacterMaxHP = 4;

        // Those three range define a distance dependant behaviour:
        //
        //  deflected speed
        //  ^
        //  | saturation      /- Minimal
        //  |               /  \
        //  | ........... /     \
        //  |          /         \
        //  |       /             \
        //  |    /                 \
        //  | Max/                  \
        //  |   |                    - Axe
        //  | / |       |        |   |
        //
        //

        /// <summary> Maximal range for deflecting a projectile </summary>
        public const float MaximalDistanceToDeflect = 1.5f;
        /// <summary> If projectile passes under this limit, the main character is hit </summary>
        public const float MinimalDistanceToDeflect = 0.25f;
        /// <summary> The limite behind which the deflected projectile speed is constant and maximal </summary>
        public const float SaturationDistanceToDeflect = 0.5f;

        /// <summary> Amount of damage dealt by 1 second of complete overlap with a projectile </summary>
        public const float DefectedBulletDamageOverTime = 375f;
    }
}
