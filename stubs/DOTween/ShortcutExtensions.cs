// Stand-in for DOTween's transform shortcuts: each moves its value over the duration in game time,
// on the player loop, and ends exactly on the end value unless DOKill stops it first.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // DOKill raises its target's count; a tween started under a lower count stops.
        private static readonly Dictionary<Component, int> Kills = new Dictionary<Component, int>();

        public static void DOKill(this Component target)
        {
            Kills[target] = Kills.GetValueOrDefault(target) + 1;
        }

        public static void DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localPosition;
            Run(target, duration, t => target.localPosition = Vector3.LerpUnclamped(start, endValue, t));
        }

        public static void DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localEulerAngles;
            Run(target, duration, t => target.localEulerAngles = Vector3.LerpUnclamped(start, endValue, t));
        }

        public static void DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = target.localPosition.z;
            Run(target, duration, t =>
            {
                Vector3 position = target.localPosition;
                position.z = start + (endValue - start) * t;
                if (snapping)
                    position.z = (float)Math.Round(position.z);
                target.localPosition = position;
            });
        }

        private static void Run(Transform target, float duration, Action<float> apply)
        {
            float elapsed = 0;
            int kills = Kills.GetValueOrDefault(target);
            GameLoop.Updates.Add(() =>
            {
                if (Kills.GetValueOrDefault(target) != kills)
                    return false;
                elapsed += Time.deltaTime;
                float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
                apply(t);
                return t < 1;
            });
        }
    }
}
