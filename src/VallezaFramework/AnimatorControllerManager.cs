using System.Linq;
using UnityEngine;

namespace VallezaFramework
{
    /// <summary>
    /// Where a clip is held: its first or its last frame.
    /// </summary>
    public enum AnimSpeedProgress
    {
        Start,
        End
    }

    /// <summary>
    /// Plays a clip by name on the scene's active Animators that hold it.
    /// </summary>
    public class AnimatorControllerManager
    {
        public static AnimatorControllerManager Instance { get; } = new AnimatorControllerManager();

        public void PlayAnim(string animName)
        {
            Play(animName, 1, 0);
        }

        // Holds the clip still on its first or last frame.
        public void PlayAnim(string animName, AnimSpeedProgress progress)
        {
            Play(animName, 0, progress == AnimSpeedProgress.End ? 1 : 0);
        }

        private static void Play(string animName, float speed, float normalizedTime)
        {
            foreach (var animator in Object.FindObjectsOfType<Animator>(false))
            {
                if (animator.runtimeAnimatorController == null || animator.runtimeAnimatorController.animationClips.All(clip => clip.name != animName))
                    continue;
                animator.speed = speed;
                animator.Play(animName, 0, normalizedTime);
            }
        }
    }
}
