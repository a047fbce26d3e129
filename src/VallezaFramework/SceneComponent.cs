using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VallezaFramework
{
    /// <summary>
    /// Base of the scene's business components: entity lookup, display, timed tasks and views.
    /// </summary>
    public class SceneComponent : MonoBehaviour
    {
        private readonly Dictionary<string, SceneTask> _tasks = new Dictionary<string, SceneTask>();

        public virtual void StartComponent()
        {
        }

        public virtual void EndComponent()
        {
        }

        protected T GetEntity<T>(string entityName)
        {
            return EntityItem.GetEntity<T>(entityName);
        }

        protected void DisplayEntity(bool display, params string[] entityNames)
        {
            foreach (var entityName in entityNames)
            {
                GetEntity<EntityItem>(entityName).gameObject.SetActive(display);
            }
        }

        protected bool GetEntityState(string entityName)
        {
            return GetEntity<EntityItem>(entityName).gameObject.activeSelf;
        }

        /// <summary>
        /// Every interval seconds of game time onTick runs; after count ticks onComplete runs and the
        /// task ends. A count of 0 repeats until DeleteTask. A task added under a running task's name
        /// replaces it.
        /// </summary>
        protected void AddTask(string taskName, float interval, int count, Action onStart, Action onComplete = null, Action onTick = null)
        {
            _tasks[taskName] = new SceneTask { interval = interval, count = count, onComplete = onComplete, onTick = onTick };
            onStart?.Invoke();
        }

        // Ends the task without its onComplete.
        protected void DeleteTask(string taskName)
        {
            _tasks.Remove(taskName);
        }

        protected void ShowView(Type viewType)
        {
            ViewFrameComponent.Instance.ShowView(viewType);
        }

        protected void HideView(Type viewType)
        {
            ViewFrameComponent.Instance.HideView(viewType);
        }

        private bool IsRunning(string taskName, SceneTask task)
        {
            return _tasks.TryGetValue(taskName, out var current) && current == task;
        }

        private void Update()
        {
            foreach (var pair in _tasks.ToArray())
            {
                var task = pair.Value;
                task.elapsed += Time.deltaTime;
                // An interval shorter than a frame ticks several times in that frame.
                while (task.elapsed >= task.interval - 1e-4f && IsRunning(pair.Key, task))
                {
                    task.elapsed -= task.interval;
                    task.ticks++;
                    task.onTick?.Invoke();
                    if (task.count > 0 && task.ticks >= task.count && IsRunning(pair.Key, task))
                    {
                        _tasks.Remove(pair.Key);
                        task.onComplete?.Invoke();
                    }
                }
            }
        }

        private class SceneTask
        {
            public float interval;
            public int count;
            public int ticks;
            public float elapsed;
            public Action onComplete;
            public Action onTick;
        }
    }
}
