// Stand-in for the Spine animation runtime (Spine, Spine.Unity): plain; keeps the animation set on each track, draws nothing.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Spine
{
    public class Animation
    {
        public string Name { get; private set; }
        public Animation(string name) { Name = name; }
    }

    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; internal set; }
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> m_Tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            // Any name is accepted; Spine's AnimationState throws ArgumentException for a name the
            // skeleton data lacks.
            var entry = new TrackEntry { TrackIndex = trackIndex, Animation = new Animation(animationName), Loop = loop };
            m_Tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            return m_Tracks.TryGetValue(trackIndex, out entry) ? entry : null;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
        readonly Spine.AnimationState m_State = new Spine.AnimationState();

        public Spine.AnimationState AnimationState { get { return m_State; } }
    }

    public class SkeletonAnimation : MonoBehaviour
    {
    }
}
