// Stand-in for UnityEngine.EventSystems.PointerEventData: pointer event data with its screen position.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
    }
}
