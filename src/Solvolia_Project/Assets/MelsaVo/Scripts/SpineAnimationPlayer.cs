/*
 * Plays a named Spine animation on a chosen track of a SkeletonAnimation.
 */
using UnityEngine;
using Spine.Unity;

namespace MelsaVo
{
	public class SpineAnimationPlayer : MonoBehaviour
	{
		[Space(5f)]
		[SerializeField]
		private SkeletonAnimation skeletonAnimation;
		[Space(5f)]
		[SerializeField]
		private int animationLayer = 1;

		public SkeletonAnimation SkeletonAnimation {
			get { return skeletonAnimation; }
			set { this.skeletonAnimation = value; }
		}

		public int AnimationLayer {
			get { return animationLayer; }
			set { this.animationLayer = value; }
		}

		public void PlayAnimation (string animatioName)
		{
			// SetAnimation replaces whatever is playing on track AnimationLayer (1 by default) and
			// loops the new animation until something replaces it.
			SkeletonAnimation.AnimationState.SetAnimation (AnimationLayer, animatioName, true);
		}
	}
}
