// Stand-in for HOTween (Holoville.HOTween), the tweening library (not available here): tweens the named fields or
// properties of a target (float, int, Vector3, Color) over the simulated clock with HOTween's default ease, then calls OnComplete.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public class TweenParms
    {
        internal readonly List<(string name, object value, bool relative)> props = new List<(string, object, bool)>();
        internal float delay;
        internal Core.TweenDelegate.TweenCallback onComplete;

        public TweenParms Prop(string name, object value) { return Prop(name, value, false); }
        public TweenParms Prop(string name, object value, bool isRelative)
        {
            props.Add((name, value, isRelative));
            return this;
        }
        public TweenParms Delay(float delay)
        {
            this.delay = delay;
            return this;
        }
        public TweenParms OnComplete(Core.TweenDelegate.TweenCallback callback)
        {
            onComplete = callback;
            return this;
        }
    }

    public class Tweener
    {
        internal object target;
        internal float duration, elapsed, shakePeriod = -1;
        internal TweenParms parms;
        internal (Action<object> set, object from, object to)[] channels;

        public void Kill() { HOTween.tweens.Remove(this); }

        // Reads the start values once the delay is over, as HOTween's startup does.
        internal void Startup()
        {
            channels = new (Action<object>, object, object)[parms.props.Count];
            for (int i = 0; i < channels.Length; i++)
            {
                var (name, value, relative) = parms.props[i];
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
                PropertyInfo p = target.GetType().GetProperty(name, flags);
                FieldInfo f = p == null ? target.GetType().GetField(name, flags) : null;
                if (p == null && f == null)
                    throw new ArgumentException("HOTween: " + target.GetType().Name + " has no property " + name);
                Type type = p != null ? p.PropertyType : f.FieldType;
                object from = p != null ? p.GetValue(target) : f.GetValue(target);
                object to = value is IConvertible && type.IsPrimitive ? Convert.ChangeType(value, type) : value;
                if (relative || shakePeriod >= 0)
                    to = Lerp(from, to, 1, true);
                Action<object> set = p != null ? (Action<object>)(v => p.SetValue(target, v)) : v => f.SetValue(target, v);
                channels[i] = (set, from, to);
            }
        }

        internal void Apply(float t)
        {
            foreach (var (set, from, to) in channels)
                set(Lerp(from, to, t, false));
        }

        // a + (b - a) * t, or a + b * t when adding.
        static object Lerp(object a, object b, float t, bool add)
        {
            switch (a)
            {
                case float x: { float y = Convert.ToSingle(b); return add ? x + y * t : x + (y - x) * t; }
                case int x: { int y = Convert.ToInt32(b); return (int)Math.Round(add ? x + y * t : x + (y - x) * t); }
                case Vector3 x: { Vector3 y = (Vector3)b; return add ? x + y * t : Vector3.LerpUnclamped(x, y, t); }
                case Color x:
                    {
                        Color y = (Color)b;
                        return add ? new Color(x.r + y.r * t, x.g + y.g * t, x.b + y.b * t, x.a + y.a * t)
                            : new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
                    }
                // This stub throws for any other type, such as Vector2, Quaternion or Rect, which
                // HOTween itself tweens through its plugins.
                default: throw new ArgumentException("HOTween: cannot tween a " + a?.GetType().Name);
            }
        }
    }

    public static class HOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            Tweener tween = new Tweener { target = target, duration = duration, parms = parms };
            tweens.Add(tween);
            return tween;
        }

        // Shakes each property around its start value by up to the given amount, fading out, and ends at the start value.
        public static Tweener Shake(object target, float duration, TweenParms parms, float amplitude, float period)
        {
            // The amplitude argument is not used in this stub: the swing's size comes from each
            // property's given value. HOTween uses amplitude in its shake easing.
            Tweener tween = To(target, duration, parms);
            tween.shakePeriod = period;
            return tween;
        }

        public static int Kill(object target)
        {
            return tweens.RemoveAll(t => ReferenceEquals(t.target, target));
        }

        internal static void Update(float delta)
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                if (!tweens.Contains(tween))
                    continue;
                if (tween.target is UnityEngine.Object o && o == null)
                {
                    tweens.Remove(tween);
                    continue;
                }
                tween.elapsed += delta;
                float time = tween.elapsed - tween.parms.delay;
                if (time < 0)
                    continue;
                try
                {
                    if (tween.channels == null)
                        tween.Startup();
                    float t = tween.duration <= 0 ? 1 : Math.Min(1, time / tween.duration);
                    float eased = tween.shakePeriod >= 0 ? Shake(t, tween.duration, tween.shakePeriod) : -t * (t - 2);
                    tween.Apply(t >= 1 && tween.shakePeriod < 0 ? 1 : eased);
                    if (t < 1)
                        continue;
                    tweens.Remove(tween);
                    tween.parms.onComplete?.Invoke();
                }
                catch (Exception e)
                {
                    tweens.Remove(tween);
                    Engine.Report(e);
                }
            }
        }

        static float Shake(float t, float duration, float period)
        {
            if (t >= 1)
                return 0;
            double cycles = period > 0 ? duration / period : 1;
            return (float)((1 - t) * Math.Sin(2 * Math.PI * cycles * t));
        }
    }
}

namespace Holoville.HOTween.Core
{
    public static class TweenDelegate
    {
        public delegate void TweenCallback();
    }
}
