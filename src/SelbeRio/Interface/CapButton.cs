using UnityEngine;
using SelbeRio.Events;
using SelbeRio.Interface.Navigation;

namespace SelbeRio.Interface
{
    /// <summary>
    /// Menu button of one play-list chapter: a click opens the chapter screen on it.
    /// </summary>
    public class CapButton : MonoBehaviour
    {
        public static bool isIntroOffline = false;

        public int chapterIndex;

        void Start()
        {
            gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += onMouseEvent;
        }

        private void onMouseEvent(GameObject target, MouseEventType type)
        {
            if (type == MouseEventType.CLICK)
            {
                InterfacePlayList.ActionList.currentChapterIndex = chapterIndex;
                Navigator.getInstance().LoadLevel("Interface_Capitol");
            }
        }
    }
}
