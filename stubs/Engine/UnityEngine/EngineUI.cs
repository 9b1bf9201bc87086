// Stand-in host API (UI part): Click, Hover, Type and Slide act on objects the way a person would.
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Engine
    {
        private static readonly Vector3 OffScreen = new Vector3(100000f, 100000f, 0f);
        private static GameObject hovered;

        /// <summary>
        /// A UI Button gets onClick (when interactable and active); else an IPointerClickHandler gets
        /// OnPointerClick; else the mouse presses and releases over the object's collider.
        /// </summary>
        public static void Click(GameObject go)
        {
            Button button = go.GetComponent<Button>();
            if (button != null)
            {
                if (button.interactable && button.enabled && go.activeInHierarchy)
                {
                    button.onClick.Invoke();
                }
                return;
            }
            IPointerClickHandler handler = go.GetComponent<IPointerClickHandler>();
            if (handler != null && go.activeInHierarchy)
            {
                handler.OnPointerClick(PointerAt(go));
                return;
            }
            PressAt(ColliderCenter(go));
        }

        /// <summary>
        /// Moves the pointer onto the object (null: off the screen), sending PointerExit to the EventTrigger
        /// of the object hovered before and PointerEnter to this one's.
        /// </summary>
        public static void Hover(GameObject go)
        {
            if (hovered != go)
            {
                SendTrigger(hovered, EventTriggerType.PointerExit);
                hovered = go;
                SendTrigger(go, EventTriggerType.PointerEnter);
            }
            MoveMouseTo(go != null ? ColliderCenter(go) : OffScreen);
        }

        public static void Type(GameObject go, string text)
        {
            TMP_InputField field = go.GetComponent<TMP_InputField>();
            if (field.interactable && go.activeInHierarchy)
            {
                field.text = text;
            }
        }

        public static void Slide(GameObject go, float value)
        {
            Slider slider = go.GetComponent<Slider>();
            if (slider.interactable && go.activeInHierarchy)
            {
                slider.value = value;
            }
        }

        private static void SendTrigger(GameObject go, EventTriggerType type)
        {
            if (go == null)
            {
                return;
            }
            EventTrigger trigger = go.GetComponent<EventTrigger>();
            if (trigger != null && trigger.enabled && go.activeInHierarchy)
            {
                trigger.Send(type, PointerAt(go));
            }
        }

        private static PointerEventData PointerAt(GameObject go)
        {
            Vector3 screen = Camera.ToScreen(Camera.main, ColliderCenter(go));
            return new PointerEventData { position = new Vector2(screen.x, screen.y) };
        }
    }
}
