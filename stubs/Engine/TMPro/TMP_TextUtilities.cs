// Stand-in for TMPro.TMP_TextUtilities: link hit test without layout (the first link of the text, or -1).
using UnityEngine;

namespace TMPro
{
    public static class TMP_TextUtilities
    {
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera) => text.textInfo.linkInfo.Length > 0 ? 0 : -1;
    }
}
