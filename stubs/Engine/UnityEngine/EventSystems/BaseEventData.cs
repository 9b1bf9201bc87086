// Stand-in for UnityEngine.EventSystems.BaseEventData: base of the data passed to UI event handlers.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }
}
