// Stand-in for UnityEngine.UI.Selectable: base of interactive UI controls (interactable flag).
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }
}
