using UnityEngine;

namespace VallezaFramework
{
    /// <summary>
    /// Sits on the scene's root and starts the framework: it gathers the entities, registers the
    /// listeners, creates and hides the windows, then starts every scene component.
    /// </summary>
    public class GameEntry : MonoBehaviour
    {
        private void Start()
        {
            ListenerFrameComponent.Instance = gameObject.AddComponent<ListenerFrameComponent>();
            ViewFrameComponent.Instance = gameObject.AddComponent<ViewFrameComponent>();
            EntityItem.GatherEntities();
            foreach (var behaviour in FindObjectsOfType<MonoBehaviour>(true))
            {
                ListenerFrameComponent.Instance.AddListener(behaviour);
            }
            foreach (var view in FindObjectsOfType<BaseWindow>(true))
            {
                ViewFrameComponent.Instance.AddView(view);
            }
            foreach (var sceneComponent in FindObjectsOfType<SceneComponent>(true))
            {
                sceneComponent.StartComponent();
            }
        }
    }
}
