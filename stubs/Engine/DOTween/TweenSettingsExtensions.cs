// Stand-in for DOTween's TweenSettingsExtensions: SetEase, SetDelay, OnComplete (keep the tween's type) and From.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>
        /// Runs the tween from fromValue (per axis for moves, all axes for DOScale, alpha for DOFade) to its end value;
        /// setImmediately puts the target at fromValue now, even before a delay.
        /// </summary>
        public static Tween From(this Tween t, float fromValue, bool setImmediately = true, bool isRelative = false)
        {
            foreach (var c in t.channels)
            {
                c.start = isRelative ? c.end + fromValue : fromValue;
                c.hasFrom = true;
                if (setImmediately)
                    c.set(c.start);
            }
            return t;
        }
    }
}
