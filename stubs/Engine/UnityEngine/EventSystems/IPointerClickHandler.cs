// Stand-in for UnityEngine.EventSystems.IPointerClickHandler (and its IEventSystemHandler marker).
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
