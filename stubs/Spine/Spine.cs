// Stand-in for the Spine skeleton runtime (Spine, Spine.Unity): animation tracks on the simulated clock.
// The skeleton data (the art) is missing, so every animation lasts 1 s.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public string name;
        public float Duration => 1f;
        public Animation(string name) { this.name = name; }
    }

    public class TrackEntry
    {
        public Animation animation;
        public bool Loop;
        /// <summary>Seconds played on this entry; below 0 while an added entry waits for its delay.</summary>
        public float TrackTime;
        /// <summary>For a queued entry: the previous entry's TrackTime at which it starts.</summary>
        public float Delay;
        internal TrackEntry next;
        /// <summary>The entry queued after this one, or null.</summary>
        public TrackEntry Next => next;
    }

    public class AnimationState
    {
        readonly List<TrackEntry> current = new List<TrackEntry>();

        /// <summary>The current entries of all tracks followed by their queued ones.</summary>
        public List<TrackEntry> Tracks
        {
            get
            {
                var all = new List<TrackEntry>();
                foreach (var e in current)
                    for (var x = e; x != null; x = x.next) all.Add(x);
                return all;
            }
        }

        public TrackEntry GetCurrent(int track) => track < current.Count ? current[track] : null;

        void SetCurrent(int track, TrackEntry e)
        {
            while (current.Count <= track) current.Add(null);
            current[track] = e;
        }

        /// <summary>Plays at once, dropping whatever was playing or queued on the track.</summary>
        public TrackEntry SetAnimation(int track, string name, bool loop)
        {
            var e = new TrackEntry { animation = new Animation(name), Loop = loop };
            SetCurrent(track, e);
            return e;
        }

        /// <summary>Queues after the track's last entry; a delay &lt;= 0 counts from that entry's end.</summary>
        public TrackEntry AddAnimation(int track, string name, bool loop, float delay)
        {
            var e = new TrackEntry { animation = new Animation(name), Loop = loop };
            var last = GetCurrent(track);
            if (last == null)
            {
                e.TrackTime = -System.Math.Max(delay, 0);
                SetCurrent(track, e);
                return e;
            }
            while (last.next != null) last = last.next;
            e.Delay = delay <= 0 ? last.animation.Duration + delay : delay;
            last.next = e;
            return e;
        }

        public void Update(float delta)
        {
            for (int i = 0; i < current.Count; i++)
            {
                var e = current[i];
                if (e == null) continue;
                e.TrackTime += delta;
                while (e.next != null && e.TrackTime >= e.next.Delay)
                {
                    e.next.TrackTime = e.TrackTime - e.next.Delay;
                    e = e.next;
                }
                if (e.next == null && !e.Loop && e.TrackTime >= e.animation.Duration) e = null;
                current[i] = e;
            }
        }
    }

    public class Skin
    {
        public string Name;
        public Skin(string name) { Name = name; }
    }

    public class Skeleton
    {
        public Skin Skin;
        public bool FlipX;
        public void SetSkin(string name) => Skin = new Skin(name);
    }
}

namespace Spine.Unity
{
    /// <summary>A skeleton with its animation state, advanced every frame by Time.deltaTime * timeScale.</summary>
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        public float timeScale = 1f;
        public AnimationState state { get; } = new AnimationState();
        public Skeleton skeleton { get; } = new Skeleton();

        /// <summary>Name of the animation playing on track 0, or null.</summary>
        public string AnimationName => state.GetCurrent(0)?.animation.name;

        void Update() => state.Update(UnityEngine.Time.deltaTime * timeScale);
    }
}
