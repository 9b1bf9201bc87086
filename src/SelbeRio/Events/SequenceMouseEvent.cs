/*
 * Mouse component whose target is the ObjectSequence on its object, looked up at each event.
 */
using SelbeRio.Visual;

namespace SelbeRio.Events
{
    public class SequenceMouseEvent : GenericMouseEvent<ObjectSequence>
    {
        protected override ObjectSequence Target
        {
            get { return GetComponent<ObjectSequence>(); }
        }
    }
}
