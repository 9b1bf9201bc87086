/*
 * Passes each 2D trigger entry on its object to subscribers, with itself as the sender so one
 * handler can serve many objects.
 */
using UnityEngine;

namespace SelbeRio.Events
{
    public class ColliderEventSystem : MonoBehaviour
    {
        public delegate void ColliderDelegate(ColliderEventSystem eventTarget, Collider2D other);

        public event ColliderDelegate TriggerEntered;

        private void OnTriggerEnter2D(Collider2D other)
        {
            // With no subscribers the entry is dropped.
            if (TriggerEntered != null)
            {
                TriggerEntered(this, other);
            }
        }
    }
}
