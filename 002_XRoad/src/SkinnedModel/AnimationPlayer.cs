using System;
using Microsoft.Xna.Framework;

namespace SkinnedModel
{
    /// <summary>
    /// Poses a skeleton from clips. A looping clip always plays underneath; a one-shot clip plays
    /// once over it and ends when its length has run out. One more one-shot can wait behind the
    /// playing one.
    /// </summary>
    public class AnimationPlayer
    {
        /// <summary>
        /// How long TweenToClip takes to blend the loop into the new clip.
        /// </summary>
        static readonly TimeSpan TweenDuration = TimeSpan.FromSeconds(0.2);

        /// <summary>
        /// A one-shot ends once less than this is left of it: the time steps come rounded down to
        /// whole ticks (TimeSpan.FromSeconds(1 / 60f) is 166666 ticks), and a clip of 10 frames at
        /// 30 per second must still end after 20 steps of 1/60 s.
        /// </summary>
        static readonly TimeSpan EndTolerance = TimeSpan.FromMilliseconds(1);

        SkinningData skinningData;

        AnimationClip loopClip;
        TimeSpan loopTime;

        // The loop pose TweenToClip started from, null when no tween runs.
        Matrix[] tweenFromTransforms;
        TimeSpan tweenTime;

        AnimationClip oneShotClip;
        TimeSpan oneShotTime;
        TimeSpan oneShotBlend;

        AnimationClip queuedClip;
        TimeSpan queuedBlend;

        // Local transforms (relative to the parent bone): the loop's pose, the one-shot's pose and
        // the pose shown.
        Matrix[] loopTransforms;
        Matrix[] oneShotTransforms;
        Matrix[] boneTransforms;

        Matrix[] worldTransforms;
        Matrix[] skinTransforms;

        public AnimationPlayer(SkinningData skinningData)
        {
            this.skinningData = skinningData;

            int boneCount = skinningData.BindPose.Count;
            loopTransforms = new Matrix[boneCount];
            oneShotTransforms = new Matrix[boneCount];
            boneTransforms = new Matrix[boneCount];
            worldTransforms = new Matrix[boneCount];
            skinTransforms = new Matrix[boneCount];

            skinningData.BindPose.CopyTo(loopTransforms, 0);
            skinningData.BindPose.CopyTo(boneTransforms, 0);
            UpdateWorldTransforms();
        }

        /// <summary>
        /// The one-shot clip playing, null when none plays.
        /// </summary>
        public AnimationClip OneShotClip
        {
            get { return oneShotClip; }
        }

        /// <summary>
        /// True while a one-shot waits behind the playing one. While a one-shot plays with none
        /// waiting it is false, so that a parry can queue its next step behind the playing one
        /// (OneShotClip tells which step plays).
        /// </summary>
        public bool PlayingOneShot
        {
            get { return queuedClip != null; }
        }

        /// <summary>
        /// Loops clip from its start at once. The clip already looping goes on undisturbed.
        /// </summary>
        public void LoopAnim(AnimationClip clip)
        {
            if (clip == loopClip)
            {
                return;
            }
            loopClip = clip;
            loopTime = TimeSpan.Zero;
            tweenFromTransforms = null;
        }

        /// <summary>
        /// Loops clip from its start, blending from the loop's current pose to it over
        /// TweenDuration. The clip already looping goes on undisturbed.
        /// </summary>
        public void TweenToClip(AnimationClip clip)
        {
            if (clip == loopClip)
            {
                return;
            }
            tweenFromTransforms = (Matrix[])loopTransforms.Clone();
            tweenTime = TimeSpan.Zero;
            loopClip = clip;
            loopTime = TimeSpan.Zero;
        }

        /// <summary>
        /// Plays clip once over the loop, fading in from the loop over its first blend seconds and
        /// back out over its last ones. It starts at once when no one-shot plays; otherwise it
        /// waits for the playing one to end, taking the place of any clip already waiting.
        /// </summary>
        public void PlayOneShotAnim(AnimationClip clip, float blend)
        {
            if (oneShotClip == null)
            {
                StartOneShot(clip, blend);
            }
            else
            {
                queuedClip = clip;
                queuedBlend = TimeSpan.FromSeconds(blend);
            }
        }

        /// <summary>
        /// Plays clip once over the loop at once, in place of the playing one-shot. Nothing waits
        /// behind it.
        /// </summary>
        public void PlayOneShotInterruptAnim(AnimationClip clip, float blend)
        {
            StartOneShot(clip, blend);
            queuedClip = null;
        }

        /// <summary>
        /// Ends the playing one-shot and drops the waiting one: the loop shows alone.
        /// </summary>
        public void StopOneShotAnim()
        {
            oneShotClip = null;
            queuedClip = null;
        }

        void StartOneShot(AnimationClip clip, float blend)
        {
            oneShotClip = clip;
            oneShotTime = TimeSpan.Zero;
            oneShotBlend = TimeSpan.FromSeconds(blend);
        }

        /// <summary>
        /// Advances the clips by elapsedTime, then poses the skeleton in model space. A one-shot
        /// whose length has run out ends here, and the waiting one starts, with the time left over.
        /// </summary>
        public void Update(TimeSpan elapsedTime)
        {
            loopTime += elapsedTime;
            if (loopClip.Duration > TimeSpan.Zero)
            {
                loopTime = TimeSpan.FromTicks(loopTime.Ticks % loopClip.Duration.Ticks);
            }
            else
            {
                loopTime = TimeSpan.Zero;
            }
            Sample(loopClip, loopTime, loopTransforms);

            if (tweenFromTransforms != null)
            {
                tweenTime += elapsedTime;
                if (tweenTime >= TweenDuration)
                {
                    tweenFromTransforms = null;
                }
                else
                {
                    float amount = (float)tweenTime.Ticks / TweenDuration.Ticks;
                    for (int bone = 0; bone < loopTransforms.Length; bone++)
                    {
                        loopTransforms[bone] = Blend(tweenFromTransforms[bone], loopTransforms[bone], amount);
                    }
                }
            }

            if (oneShotClip != null)
            {
                oneShotTime += elapsedTime;
                while (oneShotClip != null && oneShotTime + EndTolerance > oneShotClip.Duration)
                {
                    TimeSpan timeLeft = oneShotTime - oneShotClip.Duration;
                    if (timeLeft < TimeSpan.Zero)
                    {
                        timeLeft = TimeSpan.Zero;
                    }
                    oneShotClip = queuedClip;
                    oneShotBlend = queuedBlend;
                    oneShotTime = timeLeft;
                    queuedClip = null;
                }
            }

            if (oneShotClip == null)
            {
                loopTransforms.CopyTo(boneTransforms, 0);
            }
            else
            {
                Sample(oneShotClip, oneShotTime, oneShotTransforms);

                float amount = 1f;
                if (oneShotBlend > TimeSpan.Zero)
                {
                    TimeSpan fromEdge = oneShotTime;
                    if (oneShotClip.Duration - oneShotTime < fromEdge)
                    {
                        fromEdge = oneShotClip.Duration - oneShotTime;
                    }
                    amount = Math.Min(1f, (float)fromEdge.Ticks / oneShotBlend.Ticks);
                }
                for (int bone = 0; bone < boneTransforms.Length; bone++)
                {
                    boneTransforms[bone] = Blend(loopTransforms[bone], oneShotTransforms[bone], amount);
                }
            }

            UpdateWorldTransforms();
        }

        /// <summary>
        /// The clip's pose at time: each bone takes its last keyframe up to time, or its bind pose
        /// when the clip has none for it.
        /// </summary>
        void Sample(AnimationClip clip, TimeSpan time, Matrix[] transforms)
        {
            skinningData.BindPose.CopyTo(transforms, 0);
            foreach (Keyframe keyframe in clip.Keyframes)
            {
                if (keyframe.Time > time)
                {
                    break;
                }
                transforms[keyframe.Bone] = keyframe.Transform;
            }
        }

        static Matrix Blend(Matrix from, Matrix to, float amount)
        {
            if (amount <= 0f)
            {
                return from;
            }
            if (amount >= 1f)
            {
                return to;
            }
            Vector3 fromScale, toScale, fromTranslation, toTranslation;
            Quaternion fromRotation, toRotation;
            from.Decompose(out fromScale, out fromRotation, out fromTranslation);
            to.Decompose(out toScale, out toRotation, out toTranslation);

            Vector3 scale = Vector3.Lerp(fromScale, toScale, amount);
            return Matrix.CreateScale(scale.X, scale.Y, scale.Z) *
                Matrix.CreateFromQuaternion(Quaternion.Slerp(fromRotation, toRotation, amount)) *
                Matrix.CreateTranslation(Vector3.Lerp(fromTranslation, toTranslation, amount));
        }

        void UpdateWorldTransforms()
        {
            for (int bone = 0; bone < boneTransforms.Length; bone++)
            {
                int parent = skinningData.SkeletonHierarchy[bone];
                worldTransforms[bone] = parent < 0 ? boneTransforms[bone] : boneTransforms[bone] * worldTransforms[parent];
                skinTransforms[bone] = skinningData.InverseBindPose[bone] * worldTransforms[bone];
            }
        }

        /// <summary>
        /// Each bone's transform in model space (the actor's World places it).
        /// </summary>
        public Matrix[] GetWorldTransforms()
        {
            return worldTransforms;
        }

        /// <summary>
        /// Each bone's skinning matrix: a vertex's bind position to where the bone has taken it.
        /// </summary>
        public Matrix[] GetSkinTransforms()
        {
            return skinTransforms;
        }
    }
}
