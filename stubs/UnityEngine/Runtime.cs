// Stand-in for UnityEngine's Debug, Time, yield instructions, Coroutine, Random and inspector attributes (the Unity engine is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Newlines are escaped, so every message stays on one output line. Unity keeps multi-line
        /// messages.
        /// </summary>
        static void Write(string kind, object message) { Console.Error.WriteLine("[" + kind + "] " + (message + "").Replace("\r", "").Replace("\n", "\\n")); }
        public static void Log(object message) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        // An error the game logs counts as an uncaught exception does: the player exits 1, tests see it.
        public static void LogError(object message) { Write("Error", message); Engine.Errors.Add(new Exception(message + "")); }
        public static void LogException(Exception exception)
        {
            Engine.Errors.Add(exception);
            string where = exception.TargetSite != null ? " (in " + exception.TargetSite.DeclaringType?.Name + "." + exception.TargetSite.Name + ")" : "";
            Write("Exception", exception.GetType().FullName + ": " + exception.Message + where);
        }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
    }

    public static class Time
    {
        public static float time { get { return (float)Engine.time; } }
        /// <summary>
        /// After the first frame this is always the fixed Engine.Step, where Unity measures each
        /// frame.
        /// </summary>
        public static float deltaTime { get { return Engine.frameCount == 0 ? 0 : Engine.Step; } }
        public static float unscaledTime { get { return (float)Engine.unscaledTime; } }
        public static float unscaledDeltaTime { get { return Engine.frameCount == 0 ? 0 : Engine.Step; } }
        public static float realtimeSinceStartup { get { return (float)Engine.unscaledTime; } }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // Yielded, it is run as a nested routine that waits a frame while keepWaiting.
    public abstract class CustomYieldInstruction : System.Collections.IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator routine;
        internal string methodName;
        internal readonly Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator>();
        internal bool done, endOfFrame;
        internal int resumeFrame;
        internal double resumeTime;
        internal Coroutine waitFor;
    }

    public static class Random
    {
        /// <summary>
        /// The generator is seeded with 1 and Reset reseeds it, so each run draws the same
        /// sequence. Unity seeds differently on each run.
        /// </summary>
        static System.Random random = new System.Random(1);
        internal static void Reset() { random = new System.Random(1); }
        public static float value { get { return (float)random.NextDouble(); } }
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public sealed class HideInInspector : Attribute { }

    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }

    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
