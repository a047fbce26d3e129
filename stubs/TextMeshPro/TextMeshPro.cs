// Stand-in for TextMeshPro's 3D text: it keeps the text it shows.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text { get; set; }
    }
}
