// Stand-in for DOTween (DG.Tweening): a tween sets its end value once its duration has passed on the frame loop,
// then runs OnComplete. Only the tweens that the game calls.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

namespace DG.Tweening
{
    public enum Ease { InBack = 26, OutBack = 27 }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public partial class Tween
    {
        internal Action onComplete;
        public Ease ease;
        public bool IsComplete { get; internal set; }
    }

    public partial class Tweener : Tween
    {
        internal Tweener(float duration, Action apply)
        {
            // Jumps to the end value once the duration has passed in real time, unlike DOTween,
            // which interpolates each frame on scaled time.
            double end = Frame.Now + duration;
            Frame.updaters.Add(() =>
            {
                if (Frame.Now < end) return true;
                apply();
                IsComplete = true;
                onComplete?.Invoke();
                return false;
            });
        }
    }

    public static partial class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            // Stored but unused here; DOTween shapes the motion by it.
            t.ease = ease;
            return t;
        }
        public static T OnComplete<T>(this T t, Action action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static partial class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) => new Tweener(duration, () => target.localScale = endValue);
        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(Vector3.one * endValue, duration);
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            new Tweener(duration, () => target.localEulerAngles = mode >= RotateMode.WorldAxisAdd ? target.localEulerAngles + endValue : endValue);
        public static Tweener DOFillAmount(this Image target, float endValue, float duration) => new Tweener(duration, () => target.fillAmount = endValue);
    }
}
