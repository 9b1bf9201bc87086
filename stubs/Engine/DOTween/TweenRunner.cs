// Stand-in for DOTween's tween manager: the engine frame loop calls Tick once per frame with scaled delta time.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    internal static class TweenRunner
    {
        private static readonly List<Tween> active = new List<Tween>();
        private static readonly List<Tween> pending = new List<Tween>();

        internal static void Add(Tween tween)
        {
            pending.Add(tween);
        }

        /// <summary>
        /// Advances the tweens made before this frame's tween step; those made since start next frame.
        /// </summary>
        internal static void Tick(float deltaTime)
        {
            foreach (var tween in active.ToArray())
                tween.Step(deltaTime);
            active.RemoveAll(t => t.killed);
            active.AddRange(pending);
            pending.Clear();
        }

        internal static int KillTarget(UnityEngine.Object target, bool complete)
        {
            int count = 0;
            foreach (var list in new[] { active.ToArray(), pending.ToArray() })
                foreach (var tween in list)
                    if (!tween.killed && ReferenceEquals(tween.target, target))
                    {
                        tween.Stop(complete);
                        count++;
                    }
            return count;
        }

        internal static void Clear()
        {
            active.Clear();
            pending.Clear();
        }

        internal static float Evaluate(Ease ease, float p)
        {
            const float s = 1.70158f;
            double q = p;
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.OutExpo: return p >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * q);
                case Ease.InOutExpo:
                    if (p <= 0 || p >= 1)
                        return p;
                    return p < 0.5f ? (float)Math.Pow(2, 20 * q - 10) / 2 : (2 - (float)Math.Pow(2, 10 - 20 * q)) / 2;
                case Ease.OutBack: return 1 + (s + 1) * (p - 1) * (p - 1) * (p - 1) + s * (p - 1) * (p - 1);
                // Any ease not listed above, DOTween's default OutQuad included, is computed here
                // as the OutQuad curve; DOTween gives each ease its own curve.
                default: return 1 - (1 - p) * (1 - p);
            }
        }
    }
}
