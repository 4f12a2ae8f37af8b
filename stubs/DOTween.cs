// Stand-in for DOTween (DG.Tweening): tweens advance on the stand-in engine's frame step, set their
// value over time and call OnComplete at the end. Not DOTween: a plain stand-in.
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        InQuad,
        OutQuad,
    }

    public class Tween
    {
        static readonly List<Tween> running = new();

        readonly UnityEngine.Object target;
        readonly float from;
        readonly float to;
        readonly float duration;
        readonly Action<float> setter;
        float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;

        internal Tween(UnityEngine.Object target, float from, float to, float duration, Action<float> setter)
        {
            (this.target, this.from, this.to, this.duration, this.setter) = (target, from, to, duration, setter);
            running.Add(this);
        }

        // A tween whose target is destroyed is dropped.
        internal static void StepAll(float deltaTime)
        {
            foreach (var tween in running.ToList())
            {
                if (tween.target == null)
                {
                    running.Remove(tween);
                    continue;
                }
                tween.elapsed += deltaTime;
                var t = tween.duration > 0 ? Math.Min(1, tween.elapsed / tween.duration) : 1;
                tween.setter(tween.from + (tween.to - tween.from) * (tween.ease == Ease.InQuad ? t * t : t * (2 - t)));
                if (t >= 1)
                {
                    running.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }
    }

    public static class TweenExtensions
    {
        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tween(target, target.localPosition.x, endValue, duration, x =>
            {
                var position = target.localPosition;
                position.x = x;
                target.localPosition = position;
            });
        }

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tween(target, target.alpha, endValue, duration, alpha => target.alpha = alpha);
        }

        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }
}
