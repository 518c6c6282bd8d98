using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace SkinnedModel
{
    /// <summary>
    /// Reads a model's SkinningData: its clips by take name, its bind pose, its inverse bind pose
    /// and its parent indices.
    /// </summary>
    public class SkinningDataReader : ContentTypeReader<SkinningData>
    {
        protected override SkinningData Read(ContentReader input, SkinningData existingInstance)
        {
            Dictionary<string, AnimationClip> animationClips = input.ReadObject<Dictionary<string, AnimationClip>>();
            List<Matrix> bindPose = input.ReadObject<List<Matrix>>();
            List<Matrix> inverseBindPose = input.ReadObject<List<Matrix>>();
            List<int> skeletonHierarchy = input.ReadObject<List<int>>();
            return new SkinningData(animationClips, bindPose, inverseBindPose, skeletonHierarchy);
        }
    }

    /// <summary>
    /// Reads a clip: its duration in seconds, then its keyframes in time order.
    /// </summary>
    public class AnimationClipReader : ContentTypeReader<AnimationClip>
    {
        protected override AnimationClip Read(ContentReader input, AnimationClip existingInstance)
        {
            TimeSpan duration = TimeSpan.FromSeconds(input.ReadSingle());
            List<Keyframe> keyframes = input.ReadObject<List<Keyframe>>();
            return new AnimationClip(duration, keyframes);
        }
    }

    /// <summary>
    /// Reads a keyframe: bone index, time in seconds, transform.
    /// </summary>
    public class KeyframeReader : ContentTypeReader<Keyframe>
    {
        protected override Keyframe Read(ContentReader input, Keyframe existingInstance)
        {
            int bone = input.ReadInt32();
            TimeSpan time = TimeSpan.FromSeconds(input.ReadSingle());
            Matrix transform = input.ReadMatrix();
            return new Keyframe(bone, time, transform);
        }
    }
}
