// Stand-in for DG.Tweening.Tween: a tween of float channels on a target, advanced by TweenRunner on game time.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public class Tween
    {
        internal sealed class Channel
        {
            internal Func<float> get;
            internal Action<float> set;
            internal float start, end, jumpPower;
            internal int jumps;
            internal bool hasFrom;
        }

        internal readonly UnityEngine.Object target;
        internal readonly List<Channel> channels = new List<Channel>();
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool started, killed;

        internal Tween(UnityEngine.Object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            TweenRunner.Add(this);
        }

        internal void AddChannel(Func<float> get, Action<float> set, float end) => channels.Add(new Channel { get = get, set = set, end = end });

        /// <summary>
        /// Unlike DOTween, there is no looping, pausing or restarting here: once Finish or Stop
        /// sets killed, Step and Stop return at once and the tween never moves again.
        /// </summary>
        internal void Step(float deltaTime)
        {
            if (killed)
                return;
            if (target == null)
            {
                killed = true;
                return;
            }
            elapsed += deltaTime;
            if (elapsed < delay)
                return;
            if (!started)
                Begin();
            float p = duration <= 0f ? 1f : Math.Min(1f, (elapsed - delay) / duration);
            Apply(TweenRunner.Evaluate(ease, p));
            if (p >= 1f)
                Finish();
        }

        internal void Stop(bool complete)
        {
            if (killed)
                return;
            if (complete && target != null)
            {
                if (!started)
                    Begin();
                Apply(1f);
                Finish();
            }
            killed = true;
        }

        private void Begin()
        {
            started = true;
            foreach (var c in channels)
                if (!c.hasFrom)
                    c.start = c.get();
        }

        private void Apply(float k)
        {
            foreach (var c in channels)
            {
                float v = c.start + (c.end - c.start) * k;
                if (c.jumps > 0)
                {
                    float f = k * c.jumps - (float)Math.Floor(k * c.jumps);
                    v += 4f * c.jumpPower * f * (1f - f);
                }
                c.set(v);
            }
        }

        private void Finish()
        {
            killed = true;
            if (onComplete == null)
                return;
            try
            {
                onComplete();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e.ToString());
            }
        }
    }
}
