// Stand-in for DOTween's shortcut extensions: DOMove*, DOLocalMove*, DOScale, DOJump, DOFade and DOKill.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private const int World = 0, Local = 1, Scale = 2;

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration) => Move(target, World, endValue, duration, 0, 1, 2);

        public static Tween DOMoveX(this Transform target, float endValue, float duration) => Move(target, World, new Vector3(endValue, 0f, 0f), duration, 0);

        public static Tween DOMoveY(this Transform target, float endValue, float duration) => Move(target, World, new Vector3(0f, endValue, 0f), duration, 1);

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration) => Move(target, Local, endValue, duration, 0, 1, 2);

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration) => Move(target, Local, new Vector3(0f, endValue, 0f), duration, 1);

        public static Tween DOScale(this Transform target, float endValue, float duration) => Move(target, Scale, new Vector3(endValue, endValue, endValue), duration, 0, 1, 2);

        /// <summary>
        /// Moves to endValue while the y axis arcs numJumps times, each arc peaking jumpPower above the straight path.
        /// </summary>
        public static Tween DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            // DOTween's DOJump returns a Sequence and takes an optional snapping flag; here it is
            // one Tween whose y channel adds 4·jumpPower·f·(1−f) in Apply, f being the fraction
            // reached within the current jump, so with jumpPower 2 the path rises 2 above the
            // straight line at each jump's midpoint (f = 0.5).
            Tween tween = Move(target, World, endValue, duration, 0, 1, 2);
            tween.channels[1].jumpPower = jumpPower;
            tween.channels[1].jumps = numJumps;
            return tween;
        }

        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            var tween = new Tween(target, duration);
            tween.AddChannel(() => target.color.a, v =>
            {
                Color c = target.color;
                c.a = v;
                target.color = c;
            }, endValue);
            return tween;
        }

        /// <summary>
        /// Kills the tweens made on this component (without OnComplete unless complete); returns how many.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) => TweenRunner.KillTarget(target, complete);

        private static Tween Move(Transform target, int space, Vector3 endValue, float duration, params int[] axes)
        {
            var tween = new Tween(target, duration);
            foreach (int axis in axes)
                Channel(tween, target, space, axis, endValue);
            return tween;
        }

        private static void Channel(Tween tween, Transform t, int space, int axis, Vector3 endValue)
        {
            tween.AddChannel(() => Axis(Get(t, space), axis), v =>
            {
                Vector3 p = Get(t, space);
                if (axis == 0)
                    p.x = v;
                else if (axis == 1)
                    p.y = v;
                else
                    p.z = v;
                if (space == World)
                    t.position = p;
                else if (space == Local)
                    t.localPosition = p;
                else
                    t.localScale = p;
            }, Axis(endValue, axis));
        }

        private static Vector3 Get(Transform t, int space) => space == World ? t.position : space == Local ? t.localPosition : t.localScale;

        private static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
    }
}
