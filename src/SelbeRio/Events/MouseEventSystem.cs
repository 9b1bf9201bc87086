/*
 * Mouse component that reports its own GameObject as the event target.
 */
using UnityEngine;

namespace SelbeRio.Events
{
    public class MouseEventSystem : GenericMouseEvent<GameObject>
    {
        protected override GameObject Target
        {
            get { return gameObject; }
        }
    }
}
