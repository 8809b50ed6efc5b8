// Stand-in for the Spine animation runtime (Spine, Spine.Unity): the skeleton art is missing, so every
// animation name is found with one placeholder duration; AnimationState keeps real track/queue timing.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public enum MixPose { Current }
    public enum MixDirection { In }

    public class Animation
    {
        public static float placeholderDuration = 1f;
        public string name;
        internal float duration;
        public float Duration => duration;
        public Animation(string name) { this.name = name; duration = placeholderDuration; }
        // No art: posing a skeleton does nothing.
        public void Apply(Skeleton skeleton, float lastTime, float time, bool loop, object events, float alpha, MixPose pose, MixDirection direction) { }
    }

    public class SkeletonData
    {
        /// <summary>
        /// Any name yields a fresh animation here, whereas Spine's FindAnimation returns null for a
        /// name the skeleton data doesn't hold.
        /// </summary>
        public Animation FindAnimation(string animationName) => new Animation(animationName);
    }

    public class Skeleton
    {
        internal SkeletonData data = new SkeletonData();
        public SkeletonData Data => data;
        public Color color;
        public void SetColor(Color color) { this.color = color; }
        /// <summary>
        /// Does nothing here; in Spine it advances the skeleton's own clock.
        /// </summary>
        public void Update(float delta) { }
        public void UpdateWorldTransform() { }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; internal set; }
        public float TrackTime { get; set; }
        public bool IsComplete => TrackTime >= Animation.duration;
        internal float delay;
        internal TrackEntry next;
        public override string ToString() => Animation.name;
    }

    public class AnimationState
    {
        public float TimeScale = 1f;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;

        void SetCurrent(int trackIndex, TrackEntry e)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = e;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            // No name fails here, whereas Spine's SetAnimation throws for an animation the
            // skeleton data lacks.
            var e = new TrackEntry { Animation = new Animation(animationName), Loop = loop };
            SetCurrent(trackIndex, e);
            return e;
        }

        // Starts once the entry before it has played `delay` seconds (delay <= 0: its duration); at once on an empty track.
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var e = new TrackEntry { Animation = new Animation(animationName), Loop = loop, delay = delay };
            var last = GetCurrent(trackIndex);
            if (last == null) { SetCurrent(trackIndex, e); return e; }
            while (last.next != null) last = last.next;
            last.next = e;
            return e;
        }

        public void ClearTracks() => tracks.Clear();

        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                var e = tracks[i];
                if (e == null) continue;
                e.TrackTime += delta;
                while (e.next != null)
                {
                    float start = e.next.delay > 0 ? e.next.delay : e.Animation.duration;
                    if (e.TrackTime < start) break;
                    e.next.TrackTime = e.TrackTime - start;
                    e = tracks[i] = e.next;
                }
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        public Spine.Skeleton skeleton = new Spine.Skeleton();
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public Spine.AnimationState state = new Spine.AnimationState();
        public float timeScale = 1f;
        // Called by the host each frame (by reflection).
        private void Update() => state.Update(Time.deltaTime * timeScale);
    }
}

// Only here because two scripts `using` it; they call nothing from it.
namespace Spine.Unity.Playables
{
    public static class PlayablesNamespace { }
}
