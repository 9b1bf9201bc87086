// Stand-in for UnityEngine.EventSystems.EventTriggerType: the pointer event kinds Engine.Hover sends.
namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerEnter = 0,
        PointerExit = 1
    }
}
