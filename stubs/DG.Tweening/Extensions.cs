// Stand-in for DOTween (DG.Tweening): the shortcut (DO...) and settings (Set..., OnComplete) extension methods
// that src/ calls, written from those callers.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        private static readonly System.Random shakeRandom = new System.Random();

        // ---- settings: keep the concrete type for chaining ----
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static T SetAs<T>(this T t, TweenParams p) where T : Tween
        {
            if (p.ease.HasValue) t.ease = p.ease.Value;
            if (p.unscaled.HasValue) t.unscaled = p.unscaled.Value;
            if (p.onComplete != null) t.onComplete = p.onComplete;
            return t;
        }

        // ---- transform ----
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(t, duration, () =>
            {
                Vector3 a = t.position;
                return p =>
                {
                    Vector3 v = Vector3.LerpUnclamped(a, endValue, p);
                    t.position = snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
                };
            });
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, duration, () => { Vector3 a = t.localPosition; return p => t.localPosition = Vector3.LerpUnclamped(a, endValue, p); });
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, duration, () => { Vector3 a = t.localScale; return p => t.localScale = Vector3.LerpUnclamped(a, endValue, p); });
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Fast: each Euler angle turns the shortest way to its end value.</summary>
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(t, duration, () =>
            {
                Vector3 a = t.localEulerAngles;
                Vector3 d = new Vector3(Turn(a.x, endValue.x), Turn(a.y, endValue.y), Turn(a.z, endValue.z));
                return p => t.localEulerAngles = a + d * p;
            });
        }

        private static float Turn(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        /// <summary>Moves from the current position through every waypoint in turn, at an even speed along
        /// the whole length. CatmullRom is followed as straight segments through the same waypoints.</summary>
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            // pathType, pathMode and resolution are all ignored here. DOTween uses them to build
            // and sample a curved path and, for pathMode, to orient the motion, so here both path
            // methods just lerp between the waypoints.
            return new Tweener(t, duration, () => FollowPath(t.position, path, v => t.position = v));
        }

        public static Tweener DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            return new Tweener(t, duration, () => FollowPath(t.localPosition, path, v => t.localPosition = v));
        }

        private static Action<float> FollowPath(Vector3 start, Vector3[] path, Action<Vector3> set)
        {
            var points = new Vector3[path.Length + 1];
            points[0] = start;
            Array.Copy(path, 0, points, 1, path.Length);
            var lengths = new float[points.Length];
            for (int i = 1; i < points.Length; i++) lengths[i] = lengths[i - 1] + (points[i] - points[i - 1]).magnitude;
            float total = lengths[points.Length - 1];
            return p =>
            {
                float at = total * p;
                int i = 1;
                while (i < points.Length - 1 && lengths[i] < at) i++;
                float seg = lengths[i] - lengths[i - 1];
                set(seg <= 0 ? points[i] : Vector3.LerpUnclamped(points[i - 1], points[i], (at - lengths[i - 1]) / seg));
            };
        }

        /// <summary>Jitters the position in x and y by up to strength, fading out, and ends where it began.</summary>
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 3f)
        {
            var tw = new Tweener(t, duration, () =>
            {
                Vector3 a = t.position;
                return p =>
                {
                    if (p >= 1) { t.position = a; return; }
                    // A new random direction is drawn on every rendered frame, so how often it
                    // shakes depends on the frame rate. DOTween instead takes a vibrato count.
                    double angle = shakeRandom.NextDouble() * Math.PI * 2;
                    float r = strength * (1 - p);
                    t.position = a + new Vector3((float)Math.Cos(angle) * r, (float)Math.Sin(angle) * r, 0);
                };
            });
            tw.ease = Ease.Linear;
            return tw;
        }

        // ---- colours ----
        private static Tweener ColorTo(UnityEngine.Object target, float duration, Func<Color> get, Action<Color> set, Func<Color, Color> end)
        {
            return new Tweener(target, duration, () =>
            {
                Color a = get(), b = end(a);
                return p => set(new Color(a.r + (b.r - a.r) * p, a.g + (b.g - a.g) * p, a.b + (b.b - a.b) * p, a.a + (b.a - a.a) * p));
            });
        }

        private static Color WithAlpha(Color c, float alpha) { return new Color(c.r, c.g, c.b, alpha); }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return ColorTo(target, duration, () => target.color, c => target.color = c, a => endValue);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return ColorTo(target, duration, () => target.color, c => target.color = c, a => endValue);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return ColorTo(target, duration, () => target.color, c => target.color = c, a => WithAlpha(a, endValue));
        }
    }
}
