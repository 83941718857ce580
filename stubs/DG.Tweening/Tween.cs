// Stand-in for DOTween (DG.Tweening): tweens, sequences and their driver, written from the callers in src/.
// Tweens run on the simulated clock: a hidden kept object "[DOTween]" advances them in its Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum Ease { Linear, OutQuad, InCubic, InQuint, OutQuint, InOutSine, InOutBack }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D }
    public enum RotateMode { Fast }
    public enum LogBehaviour { Default, Verbose }

    /// <summary>A timed animation. Its own timeline runs from 0 to delay + duration.</summary>
    public abstract class Tween
    {
        internal float delay, duration, position;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, playing = true, active = true, nested;
        internal UnityEngine.Object target;
        internal bool hasTarget;
        internal TweenCallback onComplete;

        protected Tween() { DOTween.Add(this); }

        internal float End => delay + duration;
        internal bool TargetLost => hasTarget && target == null;

        /// <summary>Shows the state at time t of the tween's own timeline (delay included).</summary>
        internal abstract void Render(float t);

        /// <summary>
        /// Play and Pause return nothing here. In DOTween they are extension methods that return
        /// the tween, so they can be chained.
        /// </summary>
        public void Play() { playing = true; }
        public void Pause() { playing = false; }
        public bool IsActive() { return active; }

        public void Kill(bool complete = false)
        {
            if (!active) return;
            active = false;
            if (complete) { Render(End); onComplete?.Invoke(); }
        }

        internal static float Evaluate(Ease e, float p)
        {
            switch (e)
            {
                case Ease.OutQuad: return 1 - (1 - p) * (1 - p);
                case Ease.InCubic: return p * p * p;
                case Ease.InQuint: return p * p * p * p * p;
                case Ease.OutQuint: { float q = 1 - p; return 1 - q * q * q * q * q; }
                case Ease.InOutSine: return (1 - MathF.Cos(MathF.PI * p)) / 2;
                case Ease.InOutBack:
                {
                    // Back curve: overshoots by pulling below 0 at the start and above 1 at the end.
                    const float s = 1.70158f * 1.525f;
                    float x = 2 * p;
                    if (x < 1) return x * x * ((s + 1) * x - s) / 2;
                    x -= 2;
                    return (x * x * ((s + 1) * x + s) + 2) / 2;
                }
                default: return p;
            }
        }
    }

    /// <summary>Tween of one value: reads its start value when it first runs, then sets the eased progress.</summary>
    public class Tweener : Tween
    {
        private readonly Func<Action<float>> begin;
        private Action<float> set;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            hasTarget = target is not null;
            this.duration = duration;
            this.begin = begin;
        }

        internal override void Render(float t)
        {
            if (t < delay || begin == null) return;
            if (set == null) set = begin();
            float p = duration <= 0 ? 1 : MathF.Min(1, (t - delay) / duration);
            set(Evaluate(ease, p));
        }
    }

    /// <summary>Runs its children on its own timeline.</summary>
    public class Sequence : Tween
    {
        private readonly List<(float start, Tween tween)> children = new List<(float, Tween)>();
        private float lastStart;

        public Sequence Append(Tween t) { return Insert(duration, t); }
        public Sequence Join(Tween t) { return Insert(lastStart, t); }
        public Sequence AppendInterval(float interval) { lastStart = duration; duration += interval; return this; }

        public Sequence AppendCallback(TweenCallback callback)
        {
            return Insert(duration, new Tweener(null, 0, null) { onComplete = callback });
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            t.nested = true;
            lastStart = atPosition;
            children.Add((atPosition, t));
            duration = MathF.Max(duration, atPosition + t.End);
            return this;
        }

        internal override void Render(float t)
        {
            // The sequence's own ease is never applied: children receive linear sequence time.
            // DOTween eases a whole sequence's timeline with its ease.
            float local = t - delay;
            foreach (var (start, child) in children.ToArray())
            {
                if (!child.active || local < start) continue;
                if (child.TargetLost) { child.active = false; continue; }
                child.Render(local - start);
                if (local - start >= child.End) { child.active = false; child.onComplete?.Invoke(); }
            }
        }
    }

    /// <summary>Settings copied onto a tween by SetAs.</summary>
    public class TweenParams
    {
        internal Ease? ease;
        internal bool? unscaled;
        internal TweenCallback onComplete;

        public TweenParams SetEase(Ease e) { ease = e; return this; }
        public TweenParams SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }
        public TweenParams OnComplete(TweenCallback action) { onComplete = action; return this; }
    }

    /// <summary>What DOTween.Init returns.</summary>
    public class DOTweenSettings
    {
        public DOTweenSettings SetCapacity(int tweenersCapacity, int sequencesCapacity)
        {
            DOTween.tweens.Capacity = Math.Max(DOTween.tweens.Capacity, tweenersCapacity + sequencesCapacity);
            return this;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        private static TweenDriver driver;

        static DOTween()
        {
            Simulation.OnReset += () => { foreach (var t in tweens) t.active = false; tweens.Clear(); };
        }

        public static DOTweenSettings Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            // The recycle, safe mode and log behaviour arguments are ignored. DOTween applies them
            // as global options; here the only effect is creating the driver object.
            EnsureDriver();
            return new DOTweenSettings();
        }

        public static Sequence Sequence() { return new Sequence(); }

        internal static void Add(Tween t)
        {
            EnsureDriver();
            tweens.Add(t);
        }

        private static void EnsureDriver()
        {
            if (driver != null) return;
            var go = new GameObject("[DOTween]");
            go.hideFlags = HideFlags.HideAndDontSave;
            UnityEngine.Object.DontDestroyOnLoad(go);
            driver = go.AddComponent<TweenDriver>();
        }

        /// <summary>One frame: advances every top-level playing tween; finished ones call OnComplete once.</summary>
        internal static void Tick()
        {
            foreach (var t in tweens.ToArray())
            {
                // A top-level tween whose target has been destroyed is dropped whatever
                // useSafeMode says, because Init ignores that flag. DOTween ties this check to
                // safe mode.
                if (t.active && !t.nested && t.TargetLost) t.active = false;
                if (!t.active || t.nested) { tweens.Remove(t); continue; }
                if (!t.playing) continue;
                try
                {
                    t.position += t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                    t.Render(t.position);
                    if (!t.active || t.position < t.End) continue;
                    t.active = false;
                    tweens.Remove(t);
                    t.onComplete?.Invoke();
                }
                catch (Exception e)
                {
                    t.active = false;
                    tweens.Remove(t);
                    Debug.LogException(e);
                }
            }
        }
    }

    internal class TweenDriver : MonoBehaviour
    {
        void Update() { DOTween.Tick(); }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return new Tweener(null, delay, null) { onComplete = callback, unscaled = ignoreTimeScale };
        }

        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return new Tweener(null, duration, () => p => onVirtualUpdate(from + (to - from) * p));
        }
    }
}
