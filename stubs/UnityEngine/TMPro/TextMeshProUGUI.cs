// Stand-in for the text package: a UI text.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        [field: SerializeField] public string text { get; set; }
    }
}
