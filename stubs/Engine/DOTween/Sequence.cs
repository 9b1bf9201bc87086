// Stand-in for DG.Tweening.Sequence: the result of DOJump (moves and arcs in one tween).
namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        internal Sequence(UnityEngine.Object target, float duration) : base(target, duration)
        {
        }
    }
}
