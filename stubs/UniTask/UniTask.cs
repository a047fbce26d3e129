// Stand-in for UniTask's frame and delay awaits: they complete on the player loop's game time and
// their continuations run on the loop, as in Unity.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public readonly struct UniTask
    {
        private readonly float _seconds;

        private UniTask(float seconds)
        {
            _seconds = seconds;
        }

        public static UniTask Delay(int millisecondsDelay)
        {
            // A negative delay is accepted here; UniTask throws ArgumentOutOfRangeException for
            // it.
            return new UniTask(millisecondsDelay / 1000f);
        }

        public static UniTask Delay(TimeSpan delayTimeSpan)
        {
            return new UniTask((float)delayTimeSpan.TotalSeconds);
        }

        public static UniTask NextFrame()
        {
            return new UniTask(0);
        }

        public Awaiter GetAwaiter()
        {
            return new Awaiter(_seconds);
        }

        public readonly struct Awaiter : INotifyCompletion
        {
            private readonly float _seconds;

            public Awaiter(float seconds)
            {
                _seconds = seconds;
            }

            public bool IsCompleted => false;

            public void GetResult()
            {
            }

            public void OnCompleted(Action continuation)
            {
                float left = _seconds;
                GameLoop.Updates.Add(() =>
                {
                    left -= Time.deltaTime;
                    if (left > 1e-4f)
                        return true;
                    continuation();
                    return false;
                });
            }
        }
    }
}
