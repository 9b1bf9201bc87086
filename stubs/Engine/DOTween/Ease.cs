// Stand-in for DG.Tweening.Ease: the easing curves the stand-in evaluates (TweenRunner.Evaluate).
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuad,
        OutExpo,
        InOutExpo,
        OutBack
    }
}
