// Stand-in for DOTween's TweenExtensions: Kill.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) => t.Stop(complete);
    }
}
