/*
 * Kinds of event MouseEventProccessor raises on mouse components.
 */
namespace SelbeRio.Events
{
    public enum MouseEventType
    {
        DOWN,
        UP,
        CLICK,
        DOUBLE_CLICK,
        ENTER,
        OVER,
        EXIT
    }
}
