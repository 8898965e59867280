// Stand-in for the Spine runtime (Spine.Unity): a skeleton animation whose state records the animation set on each track.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        public string Animation { get; internal set; }
        public bool Loop { get; internal set; }
    }

    public class AnimationState
    {
        private readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) => tracks[trackIndex] = new TrackEntry { Animation = animationName, Loop = loop };

        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out TrackEntry entry) ? entry : null;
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
