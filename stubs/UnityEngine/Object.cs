// Stand-in for Unity's UnityEngine.Object, GameObject, Component, Behaviour and MonoBehaviour:
// named objects holding components, with active state, as the scripts read them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string _name;

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            return GameObject.All.ToArray()
                .Where(go => includeInactive || go.activeInHierarchy)
                .SelectMany(go => go.GetComponents<T>())
                .ToArray();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        private readonly List<Component> _components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            All.Add(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes here; Unity's SetActive also runs OnEnable or OnDisable on the
            // object's enabled behaviours, and Awake on first activation.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            // As in Unity, [RequireComponent] adds the required components first.
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!_components.Any(require.m_Type0.IsInstanceOfType))
                    AddComponent(require.m_Type0);
            }
            var component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            _components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return _components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return _components.OfType<T>().ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this runs no OnEnable or OnDisable here, unlike Unity.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }
}
