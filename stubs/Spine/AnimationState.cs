// Stand-in for the Spine runtime's animation state (Spine.AnimationState, TrackEntry, Animation,
// Event, EventData): clips play over time on tracks; an Event fires when playback passes one of the
// clip's keys, Complete at the end of every loop; a clip replaced by SetAnimation fires nothing more.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

        public event TrackEntryDelegate Complete;

        public event TrackEntryEventDelegate Event;

        readonly SkeletonData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(SkeletonData data)
        {
            this.data = data;
        }

        /// <summary>Plays the named clip on the track from its start, replacing what played there.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = data.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName, nameof(animationName));
            var entry = new TrackEntry { animation = animation, loop = loop };
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;

        /// <summary>Stops every track: nothing plays until the next SetAnimation.</summary>
        public void ClearTracks() => tracks.Clear();

        /// <summary>Advances every track by delta seconds, raising the events passed and the loops completed.</summary>
        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
                if (tracks[i] != null) Advance(i, tracks[i], delta);
        }

        void Advance(int track, TrackEntry entry, float delta)
        {
            float from = entry.trackTime, to = from + delta, d = entry.animation.duration;
            entry.trackTime = to;
            while (entry.loop || entry.completions == 0)
            {
                float start = entry.completions * d;
                bool completes = to >= start + d;
                float a = from - start, b = completes ? d : to - start;
                foreach (Event key in entry.animation.events)
                {
                    if (key.time < a || key.time > b || (key.time == b && !completes)) continue;
                    Event?.Invoke(entry, key);
                    if (tracks[track] != entry) return;
                }
                if (!completes) return;
                entry.completions++;
                Complete?.Invoke(entry);
                if (tracks[track] != entry || d <= 0f) return;
                from = entry.completions * d;
            }
        }
    }

    public class TrackEntry
    {
        public Animation animation;
        internal bool loop;
        internal float trackTime;
        internal int completions;

        public Animation Animation => animation;

        /// <summary>True once the clip has played to its end at least once.</summary>
        public bool IsComplete => completions > 0;
    }

    /// <summary>A clip of the skeleton's data file: its length and its event keys (sorted by time).</summary>
    public class Animation
    {
        public string name;
        internal float duration;
        internal Event[] events;

        public string Name => name;

        public float Duration => duration;
    }

    /// <summary>An event key of a clip; the one instance is passed each time playback passes it.</summary>
    public class Event
    {
        public EventData data;
        internal float time;

        public EventData Data => data;
    }

    public class EventData
    {
        public string name;

        public string Name => name;
    }
}
