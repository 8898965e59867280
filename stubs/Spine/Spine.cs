// Stand-in for the Spine runtime (Spine.Unity): a skeleton animation whose state takes the animation set on a track (nothing is drawn here).
using UnityEngine;

namespace Spine
{
    public class TrackEntry { }

    public class AnimationState
    {
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) => new TrackEntry();
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : Behaviour
    {
        [System.NonSerialized] private Spine.AnimationState state;

        public Spine.AnimationState AnimationState => state ?? (state = new Spine.AnimationState());
    }
}
