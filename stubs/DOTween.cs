// Small working replacement for the DOTween tweening library (DG.Tweening): only DOMove, DORotate
// and TotalPlayingTweens, which the game's scripts call. Tweens run in the scene's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        internal Transform target;
        internal float duration, elapsed;
        internal Action<float> apply;
    }

    public static class DOTween
    {
        static readonly List<Tweener> playing = new List<Tweener>();

        public static int TotalPlayingTweens()
        {
            return playing.Count;
        }

        internal static Tweener Play(Transform target, float duration, Action<float> apply)
        {
            Tweener tween = new Tweener { target = target, duration = duration, apply = apply };
            playing.Add(tween);
            return tween;
        }

        /// <summary>
        /// Moves every tween on by the frame's time with DOTween's default ease (out quad); a
        /// finished tween, or one whose target is destroyed, is removed.
        /// </summary>
        internal static void Update(float deltaTime)
        {
            foreach (Tweener tween in playing.ToArray())
            {
                if (!tween.target)
                {
                    playing.Remove(tween);
                    continue;
                }
                tween.elapsed += deltaTime;
                float t = tween.duration > 0 ? Math.Min(1, tween.elapsed / tween.duration) : 1;
                tween.apply(1 - (1 - t) * (1 - t));
                if (t >= 1)
                {
                    playing.Remove(tween);
                }
            }
        }

        internal static void Clear()
        {
            playing.Clear();
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            return DOTween.Play(target, duration, t => target.position = Vector3.Lerp(start, endValue, t));
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion start = target.rotation;
            Quaternion end = Quaternion.Euler(endValue);
            return DOTween.Play(target, duration, t => target.rotation = Quaternion.Lerp(start, end, t));
        }
    }
}
