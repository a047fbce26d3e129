/*
 * Keeps one window per concrete type, built and hidden as it is registered, and switches windows
 * through their active flag: showing activates and then runs Init, hiding runs OnViewHide and then
 * deactivates, and each returns early when the window is already in the asked state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VallezaFramework
{
    /// <summary>
    /// Holds the windows by type, and shows and hides them.
    /// </summary>
    public class ViewFrameComponent : MonoBehaviour
    {
        public static ViewFrameComponent Instance { get; internal set; }

        private readonly Dictionary<Type, BaseWindow> _views = new Dictionary<Type, BaseWindow>();

        internal void AddView(BaseWindow view)
        {
            // A second window of the same type replaces the first in the map, though both have had
            // CreateView run.
            _views[view.GetType()] = view;
            view.CreateView();
            view.gameObject.SetActive(false);
        }

        public BaseWindow GetView(Type viewType)
        {
            // A type never passed to AddView throws KeyNotFoundException, which ShowView and
            // HideView pass on.
            return _views[viewType];
        }

        // A window already shown is not initialised again.
        public void ShowView(Type viewType)
        {
            var view = GetView(viewType);
            if (view.gameObject.activeSelf) return;
            view.gameObject.SetActive(true);
            view.Init();
        }

        public void HideView(Type viewType)
        {
            var view = GetView(viewType);
            if (!view.gameObject.activeSelf) return;
            // OnViewHide runs while the window is still active, before it is switched off.
            view.OnViewHide();
            view.gameObject.SetActive(false);
        }
    }
}
