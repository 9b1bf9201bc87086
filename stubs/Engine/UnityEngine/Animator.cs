// Stand-in for UnityEngine.Animator: only its enabled flag (no animation is played).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
    }
}
