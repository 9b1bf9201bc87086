// Stand-in for DG.Tweening.TweenCallback: the OnComplete callback type.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
