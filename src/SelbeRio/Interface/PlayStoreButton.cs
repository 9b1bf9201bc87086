/*
 * Opens a fixed store web page when the object gets a CLICK through MouseEventSystem.
 */
using UnityEngine;

using SelbeRio.Events;

namespace SelbeRio.Interface
{
    public class PlayStoreButton : MonoBehaviour
    {
        void Start()
        {
            gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += playButtonPress;
        }

        private void playButtonPress(GameObject target, MouseEventType type)
        {
            // Enter, exit and other mouse events are ignored.
            if(type == MouseEventType.CLICK)
            {
                Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
            }
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
