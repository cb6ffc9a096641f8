// Stand-in for the engine: fades a group of UI elements and lets it catch input or not.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        [field: SerializeField] public float alpha { get; set; } = 1f;
        [field: SerializeField] public bool interactable { get; set; } = true;
        [field: SerializeField] public bool blocksRaycasts { get; set; } = true;
    }
}
