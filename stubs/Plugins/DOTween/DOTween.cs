// Stands in for DOTween (DG.Tweening): tweens run over the engine's frames and call OnComplete once when done.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// This stub has only two eases, against the many in DOTween; Step gives InQuad as t*t and any
    /// other value the OutQuad curve t*(2-t).
    /// </summary>
    public enum Ease
    {
        OutQuad,
        InQuad
    }

    public enum PathType
    {
        CatmullRom
    }

    public enum PathMode
    {
        Full3D
    }

    public class Tweener
    {
        public TweenCallback onComplete;
        internal UnityEngine.Object target;
        internal float duration;
        internal float length;
        internal Ease ease = Ease.OutQuad;
        private Action<float> apply;
        private float elapsed;

        internal Tweener(UnityEngine.Object target, float duration, float length, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.length = length;
            this.apply = apply;
            DOTweenComponent.Add(this);
        }

        /// <summary>
        /// Advances the tween by dt seconds; true once it has reached its end value.
        /// </summary>
        internal bool Step(float dt)
        {
            elapsed += dt;
            float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
            apply(ease == Ease.InQuad ? t * t : t * (2f - t));
            return t >= 1f;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            return new Tweener(target, duration, (endValue - from).magnitude, t => target.localScale = Vector3.Lerp(from, endValue, t));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            float from = target.position.y;
            return new Tweener(target, duration, Mathf.Abs(endValue - from), t =>
            {
                Vector3 position = target.position;
                position.y = Mathf.Lerp(from, endValue, t);
                target.position = position;
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = target.alpha;
            return new Tweener(target, duration, Mathf.Abs(endValue - from), t => target.alpha = Mathf.Lerp(from, endValue, t));
        }

        /// <summary>
        /// Moves along a Catmull-Rom curve from the current position through the waypoints,
        /// each span sampled resolution times; progress is measured along the curve's length.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution, Color? gizmoColor)
        {
            // gizmoColor and pathMode are ignored in this stub; in DOTween, gizmoColor colours the
            // path gizmo in the editor while the tween runs.
            List<Vector3> points = new List<Vector3> { target.position };
            points.AddRange(path);
            List<Vector3> samples = new List<Vector3> { points[0] };
            for (int i = 0; i < points.Count - 1; i++)
            {
                Vector3 p0 = points[Mathf.Max(i - 1, 0)];
                Vector3 p1 = points[i];
                Vector3 p2 = points[i + 1];
                Vector3 p3 = points[Mathf.Min(i + 2, points.Count - 1)];
                for (int s = 1; s <= resolution; s++)
                {
                    float u = (float)s / resolution;
                    samples.Add(0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u)));
                }
            }
            float[] distances = new float[samples.Count];
            for (int i = 1; i < samples.Count; i++)
            {
                distances[i] = distances[i - 1] + Vector3.Distance(samples[i - 1], samples[i]);
            }
            float total = distances[distances.Length - 1];
            return new Tweener(target, duration, total, t =>
            {
                float d = t * total;
                int i = 1;
                while (i < distances.Length - 1 && distances[i] < d)
                {
                    i++;
                }
                float span = distances[i] - distances[i - 1];
                target.position = Vector3.Lerp(samples[i - 1], samples[i], span > 0f ? (d - distances[i - 1]) / span : 1f);
            });
        }

        /// <summary>
        /// Stops every running tween of the target without completing it.
        /// </summary>
        public static void DOKill(this Component target)
        {
            // This stub takes no complete flag and returns nothing; DOTween's DOKill can complete
            // the tweens first when asked and returns how many it killed.
            DOTweenComponent.Kill(target);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tweener
        {
            tween.onComplete = action;
            return tween;
        }

        public static T SetEase<T>(this T tween, Ease ease) where T : Tweener
        {
            tween.ease = ease;
            return tween;
        }

        /// <summary>
        /// The duration given becomes a speed in units per second along the tween's length.
        /// </summary>
        public static T SetSpeedBased<T>(this T tween) where T : Tweener
        {
            tween.duration = tween.duration > 0f ? tween.length / tween.duration : 0f;
            return tween;
        }
    }

    /// <summary>
    /// Drives the running tweens each frame from a hidden object kept across scenes.
    /// </summary>
    internal class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent instance;
        private readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Add(Tweener tween)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            instance.tweens.Add(tween);
        }

        internal static void Kill(UnityEngine.Object target)
        {
            if (instance != null)
            {
                instance.tweens.RemoveAll(t => ReferenceEquals(t.target, target));
            }
        }

        private void Update()
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                if (!tweens.Contains(tween))
                {
                    continue;
                }
                if (tween.target == null)
                {
                    tweens.Remove(tween);
                    continue;
                }
                if (tween.Step(Time.deltaTime))
                {
                    tweens.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }
    }
}
