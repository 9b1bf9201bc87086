// Stand-in for DG.Tweening.Ease: the easing curves the stand-in evaluates (TweenRunner.Evaluate).
namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
        InExpo,
        OutExpo,
        InOutExpo,
        InBack,
        OutBack
    }
}
