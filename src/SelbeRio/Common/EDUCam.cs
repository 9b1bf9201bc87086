using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace SelbeRio.Common
{
    public class EDUCam : MonoBehaviour
    {
        public Camera attachedCamera;

        private float targetaspect = 16.0f / 9.0f;

        public bool levelLoadRequested = false;

        public static EDUCam Instance;

        public Vector3 mousePosition
        {
            get { return getMousePosition(); }
        }

        void Awake()
        {
            attachedCamera = GetComponent<Camera>();
            Instance = this;
            updateAspect();
        }

        public void updateAspect()
        {
            updateAspect(Screen.width, Screen.height);
        }

        public void updateAspect(int sWidth, int sHeight)
        {
            float windowaspect = (float)sWidth / (float)sHeight;
            float scaleheight = windowaspect / targetaspect;

            // if scaled height is less than current height, add letterbox
            if (scaleheight < 1.0f)
            {
                Rect rect = attachedCamera.rect;

                rect.width = 1.0f;
                rect.height = scaleheight;
                rect.x = 0;
                rect.y = (1.0f - scaleheight) / 2.0f;

                attachedCamera.rect = rect;
            }
            else // add pillarbox
            {
                float scalewidth = 1.0f / scaleheight;

                Rect rect = attachedCamera.rect;

                rect.width = scalewidth;
                rect.height = 1.0f;
                rect.x = (1.0f - scalewidth) / 2.0f;
                rect.y = 0;

                attachedCamera.rect = rect;
            }
        }

        Vector3 getMousePosition()
        {
            return Input.mousePosition;
        }

        void Update()
        {
            
        }
    }
}
