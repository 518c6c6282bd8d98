using System;
using Microsoft.Xna.Framework;

namespace SkinnedModel
{
    /// <summary>
    /// The local transform of one bone, relative to its parent, from a given time of a clip on.
    /// </summary>
    public class Keyframe
    {
        public readonly int Bone;
        public readonly TimeSpan Time;
        public readonly Matrix Transform;

        public Keyframe(int bone, TimeSpan time, Matrix transform)
        {
            Bone = bone;
            Time = time;
            Transform = transform;
        }
    }
}
