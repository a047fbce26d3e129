// Stand-in for Unity's colliders, renderers, Animator, audio, Debug, Random, Time and the inspector
// attributes. A renderer, an animator and a speaker are not rebuilt: they keep what they were told,
// and PlayOneShot writes one line naming the clip.
using System;
using System.IO;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class AnimationClip : Object
    {
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed { get; set; } = 1;
        public string StateName { get; private set; }
        public float NormalizedTime { get; private set; }

        /// <summary>
        /// Play only records the state and time here; Unity's Animator would go on to play that
        /// state.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            StateName = stateName;
            NormalizedTime = normalizedTime;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("audio: " + clip.name);
        }
    }

    public static class Debug
    {
        // Where the host wants the log; the console by default.
        public static TextWriter Writer { get; set; } = Console.Out;

        public static void Log(object message)
        {
            Writer.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Writer.WriteLine("error: " + message);
        }
    }

    public static class Random
    {
        private static readonly System.Random Source = new System.Random();

        /// <summary>
        /// A min above max throws ArgumentOutOfRangeException here, as System.Random.Next does;
        /// Unity's Random.Range does not throw.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            return Source.Next(minInclusive, maxExclusive);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// Both bounds are dropped here; Unity's RangeAttribute keeps them in its min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly System.Collections.Generic.List<UnityAction> _calls = new System.Collections.Generic.List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            _calls.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            _calls.RemoveAll(c => c == call);
        }

        public void RemoveAllListeners()
        {
            _calls.Clear();
        }

        public void Invoke()
        {
            // Every listener registered when the call began runs, even one removed during it.
            foreach (UnityAction call in _calls.ToArray())
            {
                call();
            }
        }
    }
}
