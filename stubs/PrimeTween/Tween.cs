// Stand-in for PrimeTween (package): Tween handles and their runner. Tweens advance in the
// Stand_In Tweens phase with scaled or unscaled time, support cycles (-1 endless) and cycle modes,
// and stop silently when their target object is destroyed.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace PrimeTween
{
    #region Core
    internal abstract class Tween_Base
    {
        internal bool alive = true, fresh = true, touched, done_Fired;
        internal float time;
        internal int cycles = 1;
        internal CycleMode mode;
        internal bool unscaled;
        internal Action on_Complete;
        internal Sequence_Core parent;

        internal abstract float Cycle_Length { get; }
        internal float Total => cycles < 0 ? float.PositiveInfinity : Cycle_Length * Math.Max(cycles, 1);
        internal virtual bool Target_Lost => false;

        /// <summary>Applies the state at time t since start (t within [0, Total]).</summary>
        internal abstract void Set_Time(float t);

        /// <summary>Cycle index and time inside the cycle for time t.</summary>
        protected void Split(float t, out int k, out float local)
        {
            float len = Cycle_Length;
            if (len <= 0) { k = Math.Max(cycles, 1) - 1; local = 0; return; }
            k = (int)(t / len);
            if (cycles > 0 && k >= cycles) { k = cycles - 1; local = len; }
            else local = t - k * len;
        }

        internal virtual void Kill() { alive = false; }

        internal void Fire_Complete()
        {
            var cb = on_Complete;
            on_Complete = null;
            try { cb?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
        }
    }

    internal sealed class Tween_Core : Tween_Base
    {
        internal float duration;
        internal Ease ease;
        internal Object target;
        internal Func<Action<float>> begin;   // called when the tween first applies a value; returns the setter
        Action<float> apply;

        internal override float Cycle_Length => duration;
        internal override bool Target_Lost => !(target is null) && target == null;

        internal override void Set_Time(float t)
        {
            Split(t, out int k, out float local);
            float p = duration <= 0 ? 1 : Math.Clamp(local / duration, 0, 1);
            if (apply == null) apply = begin?.Invoke() ?? (_ => { });
            float v = Ease_Curve.Eval(ease, p);
            apply(mode == CycleMode.Yoyo && k % 2 == 1 ? 1 - v : v);
        }
    }

    internal sealed class Sequence_Core : Tween_Base
    {
        internal readonly List<(Tween_Base child, float start)> children = new List<(Tween_Base, float)>();
        internal float duration;

        internal override float Cycle_Length => duration;
        internal override bool Target_Lost => children.Exists(c => c.child.Target_Lost);

        internal void Add(Tween_Base child, float at)
        {
            if (child == null || !child.alive || child.parent != null) return;
            Tween_Runner.running.Remove(child);
            child.parent = this;
            children.Add((child, at));
            duration = Math.Max(duration, at + child.Total);
        }

        internal override void Set_Time(float t)
        {
            Split(t, out int k, out float local);
            float st = mode == CycleMode.Yoyo && k % 2 == 1 ? duration - local : local;
            foreach (var (child, start) in children.ToArray())
            {
                if (!child.alive || (st < start && !child.touched)) continue;
                child.touched = true;
                float ct = Math.Clamp(st - start, 0, child.Total);
                child.Set_Time(ct);
                if (!child.done_Fired && st >= start && ct >= child.Total)
                {
                    child.done_Fired = true;
                    child.Fire_Complete();
                }
            }
        }

        internal override void Kill()
        {
            base.Kill();
            foreach (var c in children) c.child.Kill();
        }
    }

    internal static class Tween_Runner
    {
        internal static readonly List<Tween_Base> running = new List<Tween_Base>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            Stand_In.Hook(Stand_In_Phase.Tweens, Update);
            Stand_In.On_Reset(() => { foreach (var t in running) t.Kill(); running.Clear(); });
        }

        internal static T Start<T>(T t) where T : Tween_Base { running.Add(t); return t; }

        static void Update()
        {
            foreach (var t in running.ToArray())
            {
                if (!t.alive || t.Target_Lost) { t.Kill(); running.Remove(t); continue; }
                float dt = t.fresh ? 0 : (t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
                t.fresh = false;
                t.time += dt;
                try
                {
                    if (t.time >= t.Total) Finish(t, t.Total);
                    else t.Set_Time(t.time);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.Kill();
                    running.Remove(t);
                }
            }
        }

        /// <summary>Applies the end state at time 'end', stops the tween and calls its OnComplete.</summary>
        internal static void Finish(Tween_Base t, float end)
        {
            t.Set_Time(end);
            t.Kill();
            running.Remove(t);
            t.Fire_Complete();
        }

        internal static void Stop(Tween_Base t)
        {
            if (t == null || !t.alive || t.parent != null) return;
            t.Kill();
            running.Remove(t);
        }

        internal static IEnumerator Wait(Tween_Base t)
        {
            while (t != null && t.alive) yield return null;
        }
    }
    #endregion

    /// <summary>Handle to a running tween; a default or finished handle is dead and Stop is a no-op.</summary>
    public struct Tween
    {
        internal readonly Tween_Core core;
        internal Tween(Tween_Core core) { this.core = core; }

        public bool isAlive => core != null && core.alive;
        public void Stop() => Tween_Runner.Stop(core);
        /// <summary>
        /// warnIfTargetDestroyed is ignored. A tween whose target is destroyed stops without
        /// calling this callback and without the warning that PrimeTween gives.
        /// </summary>
        public Tween OnComplete(Action onComplete, bool warnIfTargetDestroyed = true)
        {
            if (isAlive) core.on_Complete += onComplete;
            return this;
        }

        #region Factories
        static Tween Make(Object target, float duration, Func<Action<float>> begin, Ease ease = Ease.Default, int cycles = 1,
            CycleMode cycleMode = CycleMode.Restart, bool useUnscaledTime = false)
        {
            var c = new Tween_Core
            {
                target = target, duration = Math.Max(0, duration), begin = begin, ease = ease, cycles = cycles,
                mode = cycleMode, unscaled = useUnscaledTime,
            };
            return new Tween(Tween_Runner.Start(c));
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float v) => a + (b - a) * v;

        public static Tween Custom(float startValue, float endValue, float duration, Action<float> onValueChange,
            Ease ease = Ease.Default, int cycles = 1, CycleMode cycleMode = CycleMode.Restart, bool useUnscaledTime = false)
            => Make(null, duration, () => v => onValueChange(startValue + (endValue - startValue) * v),
                ease, cycles, cycleMode, useUnscaledTime);

        /// <summary>
        /// This overload has no ease, cycle or unscaled-time parameters, so it always runs once
        /// with Ease.Default on scaled time. PrimeTween's Color overload accepts them.
        /// </summary>
        public static Tween Custom(Color startValue, Color endValue, float duration, Action<Color> onValueChange)
            => Make(null, duration, () => v => onValueChange(new Color(
                    startValue.r + (endValue.r - startValue.r) * v, startValue.g + (endValue.g - startValue.g) * v,
                    startValue.b + (endValue.b - startValue.b) * v, startValue.a + (endValue.a - startValue.a) * v)));

        /// <summary>World position; the start value is read when the tween starts.</summary>
        public static Tween Position(Transform target, Vector3 endValue, float duration)
            => Make(target, duration, () => { var s = target.position; return v => target.position = Lerp(s, endValue, v); });

        public static Tween ShakeLocalPosition(Transform target, Vector3 strength, float duration, float frequency = 10,
            bool enableFalloff = true)
            => Shake(target, false, strength, duration, frequency, enableFalloff);

        public static Tween ShakeLocalRotation(Transform target, Vector3 strength, float duration, float frequency = 10,
            bool enableFalloff = true)
            => Shake(target, true, strength, duration, frequency, enableFalloff);

        /// <summary>Oscillates around the start value (local position or local euler angles) and ends on it.</summary>
        static Tween Shake(Transform target, bool rotation, Vector3 strength, float duration, float frequency, bool falloff)
        {
            return Make(target, duration, () =>
            {
                var s = rotation ? target.localEulerAngles : target.localPosition;
                return p =>
                {
                    float w = p >= 1 ? 0 : (falloff ? 1 - p : 1), ph = 2 * MathF.PI * p * duration * frequency;
                    var o = new Vector3(strength.x * MathF.Sin(ph), strength.y * MathF.Sin(ph + 2.09f), strength.z * MathF.Sin(ph + 4.19f)) * w;
                    if (rotation) target.localEulerAngles = s + o; else target.localPosition = s + o;
                };
            }, Ease.Linear);
        }

        #endregion
    }

    /// <summary>Handle to a group of tweens played on one timeline.</summary>
    public struct Sequence
    {
        internal readonly Sequence_Core core;
        internal Sequence(Sequence_Core core) { this.core = core; }

        public static Sequence Create(int cycles = 1, CycleMode cycleMode = CycleMode.Restart)
            => new Sequence(Tween_Runner.Start(new Sequence_Core { cycles = cycles, mode = cycleMode }));

        /// <summary>Plays the tween from the start of the sequence.</summary>
        public Sequence Group(Tween tween) { core?.Add(tween.core, 0); return this; }

        public IEnumerator ToYieldInstruction() => Tween_Runner.Wait(core);
    }
}
