// Stand-in for DG.Tweening.Tweener (TweenerCore collapsed): the result of a DO* shortcut, accepts From.
namespace DG.Tweening
{
    public sealed class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration) : base(target, duration)
        {
        }
    }
}
