/*
 * Each frame, while capture is on and a main camera exists, Update maps the pointer to a single
 * mouse component through FindTarget and raises hover, press and click events on it. The fields
 * pressed, hovered and lastClicked carry state between frames, so a click needs the button to go
 * down and up over the same component, and a double click needs two such clicks on it in time.
 */
using UnityEngine;

namespace SelbeRio.Events
{
    /// <summary>
    /// Turns the mouse into events on the mouse components under the pointer: the topmost collider
    /// (highest sortingOrder) that has an enabled mouse component on itself or an ancestor.
    /// </summary>
    public class MouseEventProccessor : MonoBehaviour
    {
        /// <summary>
        /// Seconds allowed between two clicks for a double click; the limit itself still counts.
        /// </summary>
        private const float DOUBLE_CLICK_TIME = 0.4f;

        private static MouseEventProccessor instance;

        public bool captureEvents = true;
        /// <summary>
        /// When false, no ENTER, OVER or EXIT is raised and hovered is left as it was.
        /// </summary>
        public bool captureMouseMouveEvents = false;

        /// <summary>
        /// Component under the pointer at the last button press; cleared on every release.
        /// </summary>
        private MouseEventComponent pressed;
        private MouseEventComponent hovered;
        /// <summary>
        /// lastClicked and lastClickTime hold the previous click for double-click detection.
        /// </summary>
        private MouseEventComponent lastClicked;
        private float lastClickTime;

        /// <summary>
        /// Made on first use as its own GameObject that survives scene loads.
        /// </summary>
        public static MouseEventProccessor Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("MouseEventProccessor");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<MouseEventProccessor>();
                }
                return instance;
            }
        }

        private void Update()
        {
            Camera cam = Camera.main;
            if (!captureEvents || cam == null)
            {
                return;
            }
            // Found once per frame and shared by the hover and button steps below.
            MouseEventComponent target = FindTarget(cam.ScreenToWorldPoint(Input.mousePosition));

            if (captureMouseMouveEvents)
            {
                if (hovered != target)
                {
                    // A destroyed component gets no EXIT: its handlers would look up objects that are gone.
                    if (hovered != null)
                    {
                        hovered.Raise(MouseEventType.EXIT);
                    }
                    hovered = target;
                    if (target != null)
                    {
                        target.Raise(MouseEventType.ENTER);
                    }
                }
                if (target != null)
                {
                    // Raised on every frame the pointer stays over the target, after any ENTER.
                    target.Raise(MouseEventType.OVER);
                }
            }

            if (Input.GetMouseButtonDown(0))
            {
                pressed = target;
                if (target != null)
                {
                    target.Raise(MouseEventType.DOWN);
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                if (target != null)
                {
                    target.Raise(MouseEventType.UP);
                    // Releasing over another component raises UP there but no click: press on A,
                    // release on B, and neither gets CLICK.
                    if (target == pressed)
                    {
                        Click(target);
                    }
                }
                // Reset even when the release hits nothing, so the next click needs a fresh press.
                pressed = null;
            }
        }

        private void Click(MouseEventComponent target)
        {
            target.Raise(MouseEventType.CLICK);
            // CLICK always comes first; clicks at 1.0 s and 1.3 s differ by 0.3, within 0.4, so
            // the second also raises DOUBLE_CLICK.
            if (target.hasDoubleClick && target == lastClicked && Time.time - lastClickTime <= DOUBLE_CLICK_TIME)
            {
                // Clearing it makes a third quick click a plain click that starts a new pair.
                lastClicked = null;
                target.Raise(MouseEventType.DOUBLE_CLICK);
                return;
            }
            lastClicked = target;
            lastClickTime = Time.time;
        }

        private static MouseEventComponent FindTarget(Vector3 worldPoint)
        {
            MouseEventComponent best = null;
            int bestOrder = int.MinValue;
            foreach (Collider2D collider in Physics2D.OverlapPointAll(worldPoint))
            {
                MouseEventComponent component = FindMouseComponent(collider.transform);
                if (component == null)
                {
                    continue;
                }
                SpriteRenderer spriteRenderer = collider.GetComponent<SpriteRenderer>();
                // A collider without a SpriteRenderer ranks lowest, below any sprite.
                int order = spriteRenderer != null ? spriteRenderer.sortingOrder : int.MinValue;
                // Only a strictly higher order replaces the best, so on a tie the first collider
                // returned wins.
                if (best == null || order > bestOrder)
                {
                    best = component;
                    bestOrder = order;
                }
            }
            return best;
        }

        private static MouseEventComponent FindMouseComponent(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                MouseEventComponent component = t.GetComponent<MouseEventComponent>();
                // A disabled component is passed over and the search goes on to the parent.
                if (component != null && component.enabled)
                {
                    return component;
                }
            }
            return null;
        }
    }
}
