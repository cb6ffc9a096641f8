// Stand-in for the UI package: an image drawn with a material.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        [field: SerializeField] public Material material { get; set; }
    }
}
