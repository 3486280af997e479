// Stand-in for TextMesh Pro: a text label with its text and font size.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text;
        public float fontSize;
    }
}
