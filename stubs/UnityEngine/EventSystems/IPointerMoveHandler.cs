// Stand-in for the UI package: told when the pointer moves over the element.
namespace UnityEngine.EventSystems
{
    public interface IPointerMoveHandler
    {
        void OnPointerMove(PointerEventData eventData);
    }
}
