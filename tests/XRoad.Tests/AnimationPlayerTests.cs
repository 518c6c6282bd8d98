/*
 * Drives an AnimationPlayer built from the XanaPlot skinning data with fixed 1/60 s updates and
 * reads its one-shot slot through OneShotClip. A queued one-shot follows the current one, an
 * interrupt replaces both, and a stop empties the slot.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using SkinnedModel;
using Xunit;

namespace XRoad.Tests
{
	public class AnimationPlayerTests
	{
		static void Step(AnimationPlayer player, int frames)
		{
			for (int i = 0; i < frames; i++)
			{
				player.Update(TimeSpan.FromSeconds(1 / 60f));
			}
		}

		/// <summary>One-shots end with their length, a second one waits behind, an interrupt replaces at once, Stop clears both.</summary>
		[Fact]
		public void OneShotsEndQueueInterruptAndStop()
		{
			SkinningData data = (SkinningData)new ContentManager(new GameServiceContainer()).Load<Model>("Content/Models/XanaPlot").Tag;
			AnimationClip take = data.AnimationClips["Take 001"];
			AnimationClip parry = new AnimationClip(take, 210, 231), rocket = new AnimationClip(take, 120, 130), paf = new AnimationClip(take, 545, 555);
			AnimationPlayer player = new AnimationPlayer(data);
			player.LoopAnim(new AnimationClip(take, 2, 60));
			player.PlayOneShotAnim(parry, 0f);
			player.PlayOneShotAnim(rocket, 0f);
			// The step counts bracket each clip's end: parry still plays after 40 steps and has
			// handed over to rocket by 44, and rocket still plays 15 steps later but is gone 5
			// after that.
			Step(player, 40);
			Assert.Same(parry, player.OneShotClip);
			Step(player, 4);
			Assert.Same(rocket, player.OneShotClip);
			Step(player, 15);
			Assert.Same(rocket, player.OneShotClip);
			Step(player, 5);
			Assert.Null(player.OneShotClip);

			player.PlayOneShotAnim(parry, 0.1f);
			player.PlayOneShotAnim(rocket, 0f);
			Step(player, 5);
			// The interrupt also drops the queued rocket, so 22 steps later the slot is empty
			// instead of showing rocket.
			player.PlayOneShotInterruptAnim(paf, 0f);
			Assert.Same(paf, player.OneShotClip);
			Step(player, 22);
			Assert.Null(player.OneShotClip);

			player.PlayOneShotAnim(parry, 0f);
			player.PlayOneShotAnim(rocket, 0f);
			player.StopOneShotAnim();
			Assert.Null(player.OneShotClip);
			player.PlayOneShotAnim(paf, 0f);
			Assert.Same(paf, player.OneShotClip);
			Step(player, 22);
			Assert.Null(player.OneShotClip);
		}
	}
}
