// Stand-in for DOTween's shortcut extensions: DOMove*, DOLocalMove*, DOScale, DOJump, DOFade and DOKill.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private const int World = 0, Local = 1, Scale = 2;

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Move(target, World, endValue, duration, 0, 1, 2);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return Move(target, World, new Vector3(endValue, 0f, 0f), duration, 0);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Move(target, World, new Vector3(0f, endValue, 0f), duration, 1);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Move(target, Local, endValue, duration, 0, 1, 2);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Move(target, Local, new Vector3(0f, endValue, 0f), duration, 1);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return Move(target, Scale, new Vector3(endValue, endValue, endValue), duration, 0, 1, 2);
        }

        /// <summary>
        /// Moves to endValue while the y axis arcs numJumps times, each arc peaking jumpPower above the straight path.
        /// </summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            var tween = new Sequence(target, duration);
            for (int axis = 0; axis < 3; axis++)
            {
                var c = Channel(tween, target, World, axis, endValue);
                if (axis == 1)
                {
                    c.jumpPower = jumpPower;
                    c.jumps = Math.Max(1, numJumps);
                }
            }
            return tween;
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            var tween = new Tweener(target, duration);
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
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenRunner.KillTarget(target, complete);
        }

        private static Tweener Move(Transform target, int space, Vector3 endValue, float duration, params int[] axes)
        {
            var tween = new Tweener(target, duration);
            foreach (int axis in axes)
                Channel(tween, target, space, axis, endValue);
            return tween;
        }

        private static Tween.Channel Channel(Tween tween, Transform t, int space, int axis, Vector3 endValue)
        {
            return tween.AddChannel(() => Axis(Get(t, space), axis), v =>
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

        private static Vector3 Get(Transform t, int space)
        {
            return space == World ? t.position : space == Local ? t.localPosition : t.localScale;
        }

        private static float Axis(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        }
    }
}
