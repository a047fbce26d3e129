// Stand-in for Unity's player loop, stepped by the host in simulated game time: each frame calls
// Awake, Start and Update of active, enabled MonoBehaviours, then advances tweens and due awaits.
// Stepping 30 s takes no 30 s.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class GameLoop
    {
        public const float FrameTime = 1f / 60f;

        // Per-frame work of tweens, awaits and posted continuations; each returns false when done.
        internal static readonly List<Func<bool>> Updates = new List<Func<bool>>();
        private static readonly HashSet<MonoBehaviour> Awoken = new HashSet<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> Started = new HashSet<MonoBehaviour>();

        // Clears the scene and everything pending, and makes async continuations run on the loop.
        public static void Reset()
        {
            GameObject.All.Clear();
            Updates.Clear();
            Awoken.Clear();
            Started.Clear();
            SynchronizationContext.SetSynchronizationContext(new LoopContext());
        }

        public static void Step(float seconds)
        {
            float remaining = seconds;
            do
            {
                float dt = Math.Min(FrameTime, Math.Max(remaining, 0));
                Frame(dt);
                remaining -= dt;
            } while (remaining > 1e-5f);
        }

        private static void Frame(float dt)
        {
            Time.deltaTime = dt;
            Func<bool>[] updates = Updates.ToArray();
            foreach (GameObject go in GameObject.All.ToArray())
            {
                foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
                {
                    if (!go.activeInHierarchy)
                        break;
                    if (Awoken.Add(behaviour))
                        Call(behaviour, "Awake");
                    if (!behaviour.enabled)
                        continue;
                    if (Started.Add(behaviour))
                        Call(behaviour, "Start");
                    Call(behaviour, "Update");
                }
            }
            foreach (Func<bool> update in updates)
            {
                bool running;
                try
                {
                    running = update();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.Message);
                    running = false;
                }
                if (!running)
                    Updates.Remove(update);
            }
        }

        private static void Call(MonoBehaviour behaviour, string message)
        {
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method == null)
                    continue;
                try
                {
                    method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.Message);
                }
                return;
            }
        }

        // Async void methods post their continuations and exceptions here, as Unity's own context does.
        private sealed class LoopContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                Updates.Add(() =>
                {
                    d(state);
                    return false;
                });
            }
        }
    }
}
