// Stand-in for UnityEngine.KeyCode: the keyboard keys the game reads (Unity values).
namespace UnityEngine
{
    public enum KeyCode
    {
        Space = 32,
        A = 97,
        D = 100,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }
}
