// Stand-in for UnityEngine.EventSystems.IPointerClickHandler: components Engine.Click sends OnPointerClick to.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
