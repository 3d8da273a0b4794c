// Stand-in for spine-csharp 3.x AnimationState/TrackEntry (Spine): tracks play, queue and complete animations over time and raise their events (no mixing: nothing is drawn).
using System;

namespace Spine
{
    /// <summary>
    /// Holds only the skeleton data; spine-csharp's AnimationStateData also stores mix durations
    /// through DefaultMix and SetMix.
    /// </summary>
    public class AnimationStateData
    {
        public AnimationStateData(SkeletonData skeletonData) { SkeletonData = skeletonData ?? throw new ArgumentNullException(nameof(skeletonData)); }
        public SkeletonData SkeletonData { get; private set; }
    }

    public class TrackEntry
    {
        /// <summary>
        /// Internal here, while spine-csharp's TrackEntry exposes these as public properties (Loop,
        /// Delay, TrackTime, TrackIndex, Next) alongside its mixing settings.
        /// </summary>
        internal Animation animation;
        internal TrackEntry next;
        internal bool loop;
        internal float delay, trackTime;
        internal int trackIndex;
        /// <summary>Speed of this entry (multiplies the state's).</summary>
        public float timeScale = 1f;

        public event AnimationState.TrackEntryDelegate Start, Interrupt, End, Dispose, Complete;
        public event AnimationState.TrackEntryEventDelegate Event;

        public Animation Animation { get { return animation; } }

        internal void OnStart() { Start?.Invoke(this); }
        internal void OnInterrupt() { Interrupt?.Invoke(this); }
        internal void OnEnd() { End?.Invoke(this); }
        internal void OnDispose() { Dispose?.Invoke(this); }
        internal void OnComplete() { Complete?.Invoke(this); }
        internal void OnEvent(Event e) { Event?.Invoke(this, e); }

        public override string ToString() { return animation == null ? "<none>" : animation.Name; }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        public event TrackEntryDelegate Start, Interrupt, End, Dispose, Complete;
        public event TrackEntryEventDelegate Event;

        readonly ExposedList<TrackEntry> tracks = new ExposedList<TrackEntry>();

        public AnimationState(AnimationStateData data) { Data = data ?? throw new ArgumentNullException(nameof(data)); }

        public AnimationStateData Data { get; private set; }
        public float TimeScale { get; set; } = 1f;

        public TrackEntry GetCurrent(int trackIndex) { return trackIndex < tracks.Count ? tracks.Items[trackIndex] : null; }

        Animation Find(string animationName)
        {
            var animation = Data.SkeletonData.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName, nameof(animationName));
            return animation;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) { return SetAnimation(trackIndex, Find(animationName), loop); }

        /// <summary>Plays the animation now, replacing the track's current entry and dropping its queue.</summary>
        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null) throw new ArgumentNullException(nameof(animation));
            var current = GetCurrent(trackIndex);
            if (current != null) DisposeQueue(current.next);
            var entry = new TrackEntry { trackIndex = trackIndex, animation = animation, loop = loop };
            SetCurrent(trackIndex, entry, true);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) { return AddAnimation(trackIndex, Find(animationName), loop, delay); }

        /// <summary>Queues the animation after the track's last entry; a delay of 0 or less counts from that entry's end.</summary>
        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            if (animation == null) throw new ArgumentNullException(nameof(animation));
            var entry = new TrackEntry { trackIndex = trackIndex, animation = animation, loop = loop };
            var last = GetCurrent(trackIndex);
            if (last == null)
            {
                entry.delay = Math.Max(delay, 0);
                SetCurrent(trackIndex, entry, true);
                return entry;
            }
            while (last.next != null) last = last.next;
            if (delay <= 0)
            {
                float duration = last.animation.Duration;
                if (duration > 0) delay += last.loop ? duration * (1 + (int)(last.trackTime / duration)) : Math.Max(duration, last.trackTime);
                else delay = last.trackTime;
            }
            entry.delay = delay;
            last.next = entry;
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            var current = GetCurrent(trackIndex);
            if (current == null) return;
            tracks.Items[trackIndex] = null;
            DisposeQueue(current.next);
            current.next = null;
            current.OnEnd(); End?.Invoke(current);
            current.OnDispose(); Dispose?.Invoke(current);
        }

        void DisposeQueue(TrackEntry entry)
        {
            for (; entry != null; entry = entry.next) { entry.OnDispose(); Dispose?.Invoke(entry); }
        }

        void SetCurrent(int index, TrackEntry entry, bool interrupt)
        {
            while (tracks.Count <= index) tracks.Add(null);
            var from = tracks.Items[index];
            tracks.Items[index] = entry;
            if (from != null && interrupt) { from.OnInterrupt(); Interrupt?.Invoke(from); }
            entry.OnStart(); Start?.Invoke(entry);
            // The replaced entry ends and is disposed right away; in spine-csharp it stays on as
            // the entry being mixed from and ends only once that mix completes.
            if (from != null) { from.OnEnd(); End?.Invoke(from); from.OnDispose(); Dispose?.Invoke(from); }
        }

        /// <summary>Advances every track: keyed events and Complete (at each end, every loop) fire as their times pass; queued entries start when due.</summary>
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                var current = tracks.Items[i];
                if (current == null) continue;
                float d = delta * current.timeScale;
                if (current.delay > 0)
                {
                    current.delay -= d;
                    if (current.delay > 0) continue;
                    d = -current.delay;
                    current.delay = 0;
                }
                float from = current.trackTime;
                current.trackTime += d;
                Advance(current, from, current.trackTime);
                // Start the queued entries that are due (a callback may have replaced the entry).
                while (tracks.Items[i] == current && current.next != null && current.trackTime >= current.next.delay)
                {
                    var next = current.next;
                    float over = current.trackTime - next.delay;
                    next.delay = 0;
                    current.next = null;
                    SetCurrent(i, next, true);
                    next.trackTime = over;
                    Advance(next, 0, over);
                    current = next;
                }
            }
        }

        /// <summary>Events and completions happen as Update passes them.</summary>
        public bool Apply(Skeleton skeleton) { return skeleton != null; }

        /// <summary>
        /// Keyed events and Complete are raised from Update through here, whereas spine-csharp
        /// raises them while Apply poses the skeleton; Apply in this stub poses nothing.
        /// </summary>
        void Advance(TrackEntry entry, float from, float to)
        {
            float duration = entry.animation.Duration;
            if (duration <= 0)
            {
                if (entry.loop ? to > from : from == 0 && to > 0) Completed(entry);
                return;
            }
            int cycle = (int)(from / duration);
            if (!entry.loop && cycle > 0) return; // a finished animation holds its last pose
            // One call fires Complete and the keyed events for every cycle it crosses, up to 1000
            // cycles, while spine-csharp raises Complete at most once per Apply however many loops
            // pass.
            for (int guard = 0; guard < 1000; guard++)
            {
                float start = cycle * duration, end = start + duration;
                bool reachesEnd = to >= end;
                foreach (var e in entry.animation.events.ToArray())
                {
                    float t = e.Time + start;
                    if (t >= from && (t < to || reachesEnd && t <= end))
                    {
                        entry.OnEvent(e); Event?.Invoke(entry, e);
                        if (tracks.Items[entry.trackIndex] != entry) return;
                    }
                }
                if (!reachesEnd) return;
                Completed(entry);
                if (tracks.Items[entry.trackIndex] != entry || !entry.loop) return;
                cycle++;
                from = end;
                if (from >= to) return;
            }
        }

        void Completed(TrackEntry entry) { entry.OnComplete(); Complete?.Invoke(entry); }
    }
}
