/*
 * Plays the VOICE-layer sound named after this GameObject while the pointer is over it, and stops
 * it when the pointer leaves. Start picks the hover source. Objects without a UI Button use
 * MouseEventSystem and switch on mouse-move capture in the shared processor. Objects with a Button
 * get PointerEnter and PointerExit entries on an EventTrigger. playingSound keeps the sound
 * started on enter so that exit can stop it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using SelbeRio.Common;
using SelbeRio.Data;
using SelbeRio.Events;
using SelbeRio.Sound;
using SelbeRio.Interface.Data;

namespace SelbeRio.Interface
{
    public class NameSayer : MonoBehaviour
    {
        private int type;
        private AudibleSound playingSound;
        private SoundManager sManager;

        // Use this for initialization
        void Start()
        {
            sManager = SoundManager.getInstance();
            // Applies the saved voice volume before any hover plays a sound.
            sManager.getLayerByName("VOICE").Volume = SaveDataManager.getInstance().voiceVolume;
            if(gameObject.GetComponent<Button>() == null)
            {
                type = 0;
            }
            else
            {
                type = 1;
            }
            if(type == 0)
            {
                gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += HandleMouseEvent;
                // This switch is on the shared processor and is not turned off again here.
                MouseEventProccessor.Instance.captureMouseMouveEvents = true;
            }
            else
            {
                var enterEvent = new EventTrigger.Entry();
                enterEvent.eventID = EventTriggerType.PointerEnter;
                EventTrigger.TriggerEvent enterCallback = new EventTrigger.TriggerEvent();
                enterEvent.callback = enterCallback;
                var exitEvent = new EventTrigger.Entry();
                exitEvent.eventID = EventTriggerType.PointerExit;
                EventTrigger.TriggerEvent exitCallback = new EventTrigger.TriggerEvent();
                exitEvent.callback = exitCallback;

                // GetOrAddComponent reuses an existing EventTrigger, so both entries are added to
                // its list without removing other entries.
                gameObject.GetOrAddComponent<EventTrigger>().triggers.Add(enterEvent);
                gameObject.GetOrAddComponent<EventTrigger>().triggers.Add(exitEvent);

                enterCallback.AddListener(mouseEnter);
                exitCallback.AddListener(mouseExit);
            }
        }

        private void HandleMouseEvent(GameObject target, MouseEventType eventType)
        {
            if(eventType == MouseEventType.ENTER)
            {
                mouseEnter();
            }
            if(eventType == MouseEventType.EXIT)
            {
                if(playingSound != null)
                {
                    mouseExit();
                }
            }
        }

        public void mouseEnter(BaseEventData data = null)
        {
            // Any exception from the lookup or from Play is swallowed, and playingSound then keeps
            // its previous value.
            try
            {
                playingSound = sManager.Play(
                    sManager.getLayerByName("VOICE").getSoundByName(gameObject.name)
                );
            }
            catch
            {

            }
        }

        public void mouseExit(BaseEventData data = null)
        {
            // Clearing the reference after Stop makes a repeated exit do nothing.
            if(playingSound != null)
            {
                playingSound.Stop();
                playingSound = null;
            }
        }
    }
}
