// Stand-in for DOTween (DG.Tweening), a working replacement with only the members that src/ and
// the example call. Tweens move linearly over game time, one step a frame, and call their
// OnComplete at the end; a tween whose target is destroyed stops.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public sealed class Tweener
    {
        readonly Component target;
        readonly float duration;
        readonly Action begin;
        readonly Action<float> apply;
        internal float delay;
        internal TweenCallback onComplete;
        float elapsed;
        bool begun;
        internal bool done;

        internal Tweener(Component target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            DOTween.running.Add(this);
        }

        internal void Step(float deltaTime)
        {
            if (done) return;
            if (!target)
            {
                done = true;
                return;
            }
            delay -= deltaTime;
            if (delay > 0) return;
            if (!begun) begin();
            begun = true;
            elapsed += deltaTime;
            float t = duration > 0 ? Math.Min(1, elapsed / duration) : 1;
            apply(t);
            if (t < 1) return;
            done = true;
            if (onComplete != null) onComplete();
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> running = new List<Tweener>();

        internal static void Update()
        {
            foreach (Tweener tween in running.ToArray()) tween.Step(Time.deltaTime);
            running.RemoveAll(tween => tween.done);
        }

        internal static void Reset() { running.Clear(); }

        /// <summary>From the value when the tween begins, after its delay, to the end that the start
        /// value gives.</summary>
        internal static Tweener To(Transform target, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end, float duration)
        {
            Vector3 from = new Vector3(), to = new Vector3();
            return new Tweener(target, duration, () => { from = get(); to = end(from); }, t => set(Vector3.Lerp(from, to, t)));
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, () => target.position, v => target.position = v, from => endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.position, v => target.position = v,
                from => new Vector3(from.x, endValue, from.z), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, () => target.localScale, v => target.localScale = v, from => endValue, duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Tweener SetDelay(this Tweener tween, float delay)
        {
            tween.delay = delay;
            return tween;
        }

        public static Tweener OnComplete(this Tweener tween, TweenCallback action)
        {
            tween.onComplete = action;
            return tween;
        }
    }

    /// <summary>A tween along waypoints that the scene sets, wps[0] being the start, each leg taking
    /// an equal share of the duration; onComplete is invoked at the end.</summary>
    public sealed class DOTweenPath : Behaviour
    {
        public List<Vector3> wps = new List<Vector3>();
        public float duration = 1;
        public UnityEvent onComplete = new UnityEvent();
        Tweener tween;

        /// <summary>Starts the path unless it is playing or has played since the last rewind.</summary>
        public void DOPlay()
        {
            if (tween != null) return;
            tween = new Tweener(transform, duration, () => { }, t =>
            {
                float leg = t * (wps.Count - 1);
                int i = Math.Min((int)leg, wps.Count - 2);
                transform.position = Vector3.Lerp(wps[i], wps[i + 1], leg - i);
            });
            tween.onComplete = onComplete.Invoke;
        }

        /// <summary>Stops the path and puts the object back at its start.</summary>
        public void DORewind()
        {
            if (tween != null) tween.done = true;
            tween = null;
            transform.position = wps[0];
        }
    }

    /// <summary>A scale tween to endValueV3 over duration.</summary>
    public sealed class DOTweenAnimation : Behaviour
    {
        public Vector3 endValueV3;
        public float duration = 1;
        Tweener tween;
        Vector3 startValue;

        /// <summary>Starts the tween unless it is playing or has played since the last rewind.</summary>
        public void DOPlay()
        {
            if (tween != null) return;
            startValue = transform.localScale;
            tween = transform.DOScale(endValueV3, duration);
        }

        /// <summary>Stops the tween and puts back the scale it started from.</summary>
        public void DORewind()
        {
            if (tween == null) return;
            tween.done = true;
            tween = null;
            transform.localScale = startValue;
        }
    }
}
