// Stand-in for UnityEngine.HideFlags: editor visibility flags (stored only).
namespace UnityEngine
{
    public enum HideFlags
    {
        HideAndDontSave = 61
    }
}
