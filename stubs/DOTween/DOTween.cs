// Stand-in for the DOTween tweening plug-in and its Pro animation component (DG.Tweening): the
// DOTweenAnimation component keeps its tween's state (rewound, playing, paused, completed) and
// its id; the shortcuts (DOMove, DOLocalMoveX, DOLocalRotate, DOShakePosition, DOShakeScale,
// DOFade) run timed tweens on their target, stepped by the host loop, and DOKill stops them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum RotateMode { Fast }

    public enum TweenState { Rewound, Playing, Paused, Completed }

    /// <summary>A timed change of one target: apply gets the fraction done, 0..1.</summary>
    public class Tween
    {
        public object target;
        public float duration;
        public float elapsed;
        public bool isKilled;
        internal Action<float> apply;

        internal void Step(float dt)
        {
            elapsed = Mathf.Min(elapsed + dt, duration);
            apply(duration <= 0f ? 1f : elapsed / duration);
            if (elapsed >= duration) isKilled = true;
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        /// <summary>The running shortcut tweens (the host and tests may read them).</summary>
        public static readonly List<Tween> Tweens = new List<Tween>();

        static DOTween() { Host.Updated += Update; }

        static void Update()
        {
            foreach (Tween t in Tweens.ToList())
            {
                if (!t.isKilled && t.target is UnityEngine.Object o && !o) t.isKilled = true;
                if (!t.isKilled) t.Step(Time.deltaTime);
                if (t.isKilled) Tweens.Remove(t);
            }
        }

        internal static Tweener Start(object target, float duration, Action<float> apply)
        {
            Tweener t = new Tweener { target = target, duration = duration, apply = apply };
            Tweens.Add(t);
            return t;
        }

        public static int Kill(object target)
        {
            List<Tween> hit = Tweens.Where(t => t.target == target && !t.isKilled).ToList();
            foreach (Tween t in hit) { t.isKilled = true; Tweens.Remove(t); }
            return hit.Count;
        }
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target) { return DOTween.Kill(target); }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = target.position;
            return DOTween.Start(target, duration, p => target.position = Vector3.Lerp(from, endValue, p));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = target.localPosition.x;
            return DOTween.Start(target, duration, p => target.localPosition = new Vector3(Mathf.Lerp(from, endValue, p), target.localPosition.y, target.localPosition.z));
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion from = target.localRotation, to = Quaternion.Euler(endValue);
            return DOTween.Start(target, duration, p => target.localRotation = p >= 1f ? to : Quaternion.Slerp(from, to, p));
        }

        /// <summary>Shakes the camera's position by up to strength, back to where it was at the end.</summary>
        public static Tweener DOShakePosition(this Camera target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            Transform t = target.transform;
            Vector3 from = t.localPosition;
            return DOTween.Start(target, duration, p => t.localPosition = from + (p >= 1f ? Vector3.zero : Vector3.Scale(strength, Jitter()) * (fadeOut ? 1f - p : 1f)));
        }

        /// <summary>Shakes the scale by up to strength, back to what it was at the end.</summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            Vector3 from = target.localScale;
            return DOTween.Start(target, duration, p => target.localScale = from + (p >= 1f ? Vector3.zero : Jitter() * strength * (fadeOut ? 1f - p : 1f)));
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float from = target.color.a;
            return DOTween.Start(target, duration, p => { Color c = target.color; c.a = Mathf.Lerp(from, endValue, p); target.color = c; });
        }

        static Vector3 Jitter() { return new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)); }
    }

    /// <summary>The inspector-made animation: its tween's state, by id. It plays on Awake when autoPlay
    /// is set, and completes after duration * loops seconds of play (never when loops is -1).</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id = "";
        public bool autoPlay = true;
        public float duration = 1f;
        public int loops = 1;
        public TweenState state { get; private set; } = TweenState.Rewound;
        public float elapsed { get; private set; }

        /// <summary>Every DOTweenAnimation of the loaded objects, active or not.</summary>
        public static IEnumerable<DOTweenAnimation> All { get { return Host.Objects.SelectMany(g => g.GetComponents<DOTweenAnimation>()); } }

        void Awake() { if (autoPlay) state = TweenState.Playing; }

        void Update()
        {
            if (state != TweenState.Playing) return;
            elapsed += Time.deltaTime;
            if (loops >= 0 && elapsed >= duration * Mathf.Max(loops, 1)) DOComplete();
        }

        public void DOPlay() { if (state == TweenState.Rewound || state == TweenState.Paused) state = TweenState.Playing; }
        public void DOPause() { if (state == TweenState.Playing) state = TweenState.Paused; }
        public void DORewind() { elapsed = 0f; state = TweenState.Rewound; }
        public void DORestart(bool fromHere = false) { elapsed = 0f; state = TweenState.Playing; }
        public void DOComplete() { elapsed = duration * Mathf.Max(loops, 1); state = TweenState.Completed; }

        /// <summary>Plays the animations of this object that carry the id.</summary>
        public void DOPlayById(string id) { foreach (DOTweenAnimation a in GetComponents<DOTweenAnimation>()) if (a.id == id) a.DOPlay(); }

        /// <summary>Pauses every loaded animation that carries the id.</summary>
        public void DOPauseAllById(string id) { foreach (DOTweenAnimation a in All) if (a.id == id) a.DOPause(); }
    }
}
