using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace SkinnedModel
{
    /// <summary>
    /// A length of animation: keyframes in time order, and the duration they play over. A model's
    /// take is one clip; the game cuts its clips out of the take by frame numbers. Clips are
    /// compared by reference.
    /// </summary>
    public class AnimationClip
    {
        /// <summary>
        /// Takes are counted in frames of 1/30 s.
        /// </summary>
        const long FramesPerSecond = 30;

        public readonly TimeSpan Duration;
        public readonly List<Keyframe> Keyframes;

        public AnimationClip(TimeSpan duration, List<Keyframe> keyframes)
        {
            Duration = duration;
            Keyframes = keyframes;
        }

        /// <summary>
        /// The frames startFrame to endFrame of the take. Each bone opens the clip, at time 0, with
        /// the pose it holds at startFrame; the take's keyframes after startFrame, up to endFrame,
        /// follow. Equal frames give a clip of length 0: a held pose.
        /// </summary>
        public AnimationClip(AnimationClip take, int startFrame, int endFrame)
        {
            TimeSpan start = TimeSpan.FromTicks(startFrame * TimeSpan.TicksPerSecond / FramesPerSecond);
            TimeSpan end = TimeSpan.FromTicks(endFrame * TimeSpan.TicksPerSecond / FramesPerSecond);

            Duration = end - start;
            Keyframes = new List<Keyframe>();

            Dictionary<int, Keyframe> startPose = new Dictionary<int, Keyframe>();
            foreach (Keyframe keyframe in take.Keyframes)
            {
                if (keyframe.Time <= start)
                {
                    startPose[keyframe.Bone] = keyframe;
                }
            }
            foreach (Keyframe keyframe in startPose.Values)
            {
                Keyframes.Add(new Keyframe(keyframe.Bone, TimeSpan.Zero, keyframe.Transform));
            }

            foreach (Keyframe keyframe in take.Keyframes)
            {
                if (keyframe.Time > start && keyframe.Time <= end)
                {
                    Keyframes.Add(new Keyframe(keyframe.Bone, keyframe.Time - start, keyframe.Transform));
                }
            }
        }
    }
}
