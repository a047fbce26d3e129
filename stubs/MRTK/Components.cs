// Stand-in for MRTK's button, manipulation, bounds and outline components: the scripts only switch
// them on and off, and read a button's touch.
using UnityEngine;
using UnityEngine.Events;

namespace Microsoft.MixedReality.Toolkit.UI
{
    public class PressableButtonHoloLens2 : MonoBehaviour
    {
        public UnityEvent ButtonPressed = new UnityEvent();
        public UnityEvent ButtonReleased = new UnityEvent();

        public bool IsTouching { get; set; }
    }

    public class ObjectManipulator : MonoBehaviour
    {
    }

    public class BoundingBox : MonoBehaviour
    {
    }
}

namespace Microsoft.MixedReality.Toolkit.UI.BoundsControl
{
    public class BoundsControl : MonoBehaviour
    {
    }
}

namespace Microsoft.MixedReality.Toolkit.Utilities
{
    public class MeshOutline : MonoBehaviour
    {
    }
}
