// Stand-in for TextMeshPro (TMPro): a text component that holds its text and colour and draws
// nothing.
using UnityEngine;

namespace TMPro
{
    public sealed class TextMeshProUGUI : Behaviour
    {
        public string text { get; set; }
        public Color32 color { get; set; }
    }
}
