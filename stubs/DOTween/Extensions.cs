// Stand-in for DOTween's shortcut and settings extensions (DG.Tweening): real tweens on Transform, RectTransform and Graphic.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // DOTween's default ease, Ease.OutQuad.
        static float OutQuad(float t) { return t * (2 - t); }

        /// <summary>
        /// Every shortcut here eases with OutQuad, and there is no SetEase to change it, unlike
        /// DOTween.
        /// </summary>
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return p => target.localScale = from + (endValue - from) * OutQuad(p);
            });
        }

        // A random offset on each axis that changes vibrato times a second, shrinks to nothing when
        // fadeOut, and ends at the start value.
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            // randomness is not used here, whereas DOTween uses it to vary the shake's direction;
            // each axis just takes an independent random offset.
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                int n = Mathf.Max(2, Mathf.RoundToInt(duration * vibrato));
                var keys = new Vector3[n + 1];
                for (int i = 1; i < n; i++)
                {
                    float s = strength * (fadeOut ? 1 - (float)i / n : 1);
                    keys[i] = new Vector3(Random.Range(-s, s), Random.Range(-s, s), Random.Range(-s, s));
                }
                return p =>
                {
                    float k = Mathf.Clamp01(p) * n;
                    int i = Mathf.Min((int)k, n - 1);
                    target.localScale = from + keys[i] + (keys[i + 1] - keys[i]) * (k - i);
                };
            });
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.eulerAngles;
                Vector3 delta = new Vector3(Mathf.DeltaAngle(from.x, endValue.x), Mathf.DeltaAngle(from.y, endValue.y), Mathf.DeltaAngle(from.z, endValue.z));
                return p => target.rotation = Quaternion.Euler(from + delta * OutQuad(p));
            });
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.anchoredPosition.y;
                return p =>
                {
                    float y = from + (endValue - from) * OutQuad(p);
                    target.anchoredPosition = new Vector2(target.anchoredPosition.x, snapping ? Mathf.Round(y) : y);
                };
            });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.color.a;
                return p =>
                {
                    Color c = target.color;
                    c.a = from + (endValue - from) * OutQuad(p);
                    target.color = c;
                };
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }

        // Before start only; inside a Sequence the delay becomes time before the tween.
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!t.started && !t.isSequenced) t.delay = delay;
            return t;
        }

        // Restart loops; -1 = endless.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            // DOTween's overload with a LoopType, for Yoyo or Incremental loops, has no
            // counterpart here.
            if (!t.started && !t.isSequenced) t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (!s.started) s.Add(t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (!s.started) s.duration += interval;
            return s;
        }
    }
}
