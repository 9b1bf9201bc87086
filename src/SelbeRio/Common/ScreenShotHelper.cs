using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace SelbeRio.Common
{
    public class ScreenShotHelper : MonoBehaviour
    {
        
    }
}
