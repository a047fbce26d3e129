using UnityEngine;

namespace VallezaFramework
{
    /// <summary>
    /// The component every window requires beside its script.
    /// </summary>
    public class BaseWindowGenerateScripts : MonoBehaviour
    {
    }
}
