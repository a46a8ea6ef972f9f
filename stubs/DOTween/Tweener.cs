// Stand-in for the DOTween tweening library: a running tween and the per-frame loop that steps them all.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    // One value moving linearly from its start to its end over a duration of scaled time.
    public class Tweener
    {
        private static readonly List<Tweener> running = new List<Tweener>();
        private static bool hooked;

        private readonly UnityEngine.Object target;
        private readonly float duration;
        private readonly Action<float> apply;
        private float elapsed;
        private bool done;

        // apply receives the share of the way done, 0..1; at 1 it must set exactly the end value.
        internal Tweener(UnityEngine.Object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            if (!hooked)
            {
                hooked = true;
                UnityEngine.Engine.Tweens += StepAll;
            }
            running.Add(this);
        }

        private static void StepAll(float deltaTime)
        {
            foreach (Tweener tween in running.ToArray())
            {
                tween.Step(deltaTime);
            }
            running.RemoveAll(t => t.done);
        }

        private void Step(float deltaTime)
        {
            if (target == null)
            {
                done = true;
                return;
            }
            elapsed += deltaTime;
            float share = duration <= 0f || elapsed >= duration ? 1f : elapsed / duration;
            apply(share);
            done = share >= 1f;
        }
    }
}
