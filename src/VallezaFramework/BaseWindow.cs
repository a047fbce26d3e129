using System;
using UnityEngine;

namespace VallezaFramework
{
    /// <summary>
    /// Base of the windows. InitView and InitListener run once when the scene starts; Init runs at
    /// every showing and OnViewHide at every hiding.
    /// </summary>
    public class BaseWindow : MonoBehaviour
    {
        public virtual void Init()
        {
        }

        public virtual void OnViewHide()
        {
        }

        protected virtual void InitView()
        {
        }

        protected virtual void InitListener()
        {
        }

        internal void CreateView()
        {
            InitView();
            InitListener();
        }

        /// <summary>
        /// Binds the named child: the GameObject itself, or its component T.
        /// </summary>
        protected void BindUi<T>(ref T ui, string childName) where T : UnityEngine.Object
        {
            var child = FindChild(transform, childName);
            ui = typeof(T) == typeof(GameObject) ? child.gameObject as T : child.GetComponent<T>();
        }

        protected void DisPlayObj(bool display, params UnityEngine.Object[] objs)
        {
            foreach (var obj in objs)
            {
                (obj as GameObject ?? ((Component)obj).gameObject).SetActive(display);
            }
        }

        protected void ShowView(Type viewType)
        {
            ViewFrameComponent.Instance.ShowView(viewType);
        }

        private static Transform FindChild(Transform parent, string childName)
        {
            foreach (Transform child in parent)
            {
                var found = child.name == childName ? child : FindChild(child, childName);
                if (found != null) return found;
            }
            return null;
        }
    }
}
