// Stand-in for the Spine runtime (Spine, Spine.Unity: SkeletonAnimation, AnimationState, Skeleton, SkeletonDataAsset): a plain renderer keeping the current animation and skin.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        public string Name;
        public bool Loop;
        public float Delay;
        /// <summary>Seconds since this entry began.</summary>
        public float Time;
    }

    /// <summary>
    /// One animation at a time on each track; AddAnimation queues one that takes over `delay` seconds after the entry
    /// before it began (animation lengths are not known here).
    /// </summary>
    public class AnimationState
    {
        readonly Dictionary<int, List<TrackEntry>> tracks = new Dictionary<int, List<TrackEntry>>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            List<TrackEntry> track = Track(trackIndex);
            track.Clear();
            track.Add(new TrackEntry { Name = animationName, Loop = loop });
            return track[0];
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = new TrackEntry { Name = animationName, Loop = loop, Delay = delay };
            Track(trackIndex).Add(entry);
            return entry;
        }

        public void Update(float delta)
        {
            foreach (List<TrackEntry> track in tracks.Values)
            {
                if (track.Count == 0)
                {
                    continue;
                }
                track[0].Time += delta;
                while (track.Count > 1 && track[0].Time >= track[1].Delay)
                {
                    track[1].Time = track[0].Time - track[1].Delay;
                    track.RemoveAt(0);
                }
            }
        }

        List<TrackEntry> Track(int index)
        {
            List<TrackEntry> track;
            if (!tracks.TryGetValue(index, out track))
            {
                tracks[index] = track = new List<TrackEntry>();
            }
            return track;
        }
    }

    public class Skeleton
    {
        public string Skin { get; private set; } = "default";

        public void SetSkin(string skinName)
        {
            Skin = skinName;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : Object { }

    /// <summary>
    /// Builds its skeleton and animation state on first use or on Initialize(true); the state advances on scaled time.
    /// </summary>
    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        [System.NonSerialized] Spine.AnimationState state;
        [System.NonSerialized] Skeleton built;

        public Spine.AnimationState AnimationState
        {
            get { Initialize(false); return state; }
        }

        public Skeleton skeleton
        {
            get { Initialize(false); return built; }
        }

        public void Initialize(bool overwrite)
        {
            if (overwrite || state == null)
            {
                state = new Spine.AnimationState();
                built = new Skeleton();
            }
        }

        void Update()
        {
            if (state != null)
            {
                state.Update(Time.deltaTime);
            }
        }
    }
}
