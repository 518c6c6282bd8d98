using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace SkinnedModel
{
    /// <summary>
    /// What an animated model carries in its Tag: its takes by name, and its skeleton. Bones are
    /// listed parents first.
    /// </summary>
    public class SkinningData
    {
        public readonly Dictionary<string, AnimationClip> AnimationClips;

        /// <summary>
        /// Each bone's rest transform, relative to its parent.
        /// </summary>
        public readonly List<Matrix> BindPose;

        /// <summary>
        /// The inverse of each bone's rest transform in model space: it takes a vertex from model
        /// space into the bone's space.
        /// </summary>
        public readonly List<Matrix> InverseBindPose;

        /// <summary>
        /// The parent index of each bone, -1 for a root.
        /// </summary>
        public readonly List<int> SkeletonHierarchy;

        public SkinningData(Dictionary<string, AnimationClip> animationClips, List<Matrix> bindPose,
            List<Matrix> inverseBindPose, List<int> skeletonHierarchy)
        {
            AnimationClips = animationClips;
            BindPose = bindPose;
            InverseBindPose = inverseBindPose;
            SkeletonHierarchy = skeletonHierarchy;
        }
    }
}
