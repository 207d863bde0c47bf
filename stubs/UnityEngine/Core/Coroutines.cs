// Stand-in for the Unity engine: coroutines and their yield instructions (WaitForSeconds, WaitForSecondsRealtime, WaitForEndOfFrame, WWW).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal object wait;
        internal int frame;
        internal double due;
        internal bool done;
    }

    /// <summary>Waits in scaled time (stays suspended while timeScale is 0).</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Waits in unscaled time.</summary>
    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    /// <summary>A web request; this machine has no network, so it finishes on the next frame with an error.</summary>
    public class WWW
    {
        readonly int frame = Time.frameCount;

        public WWW(string url) { }

        internal bool isDone { get { return Time.frameCount > frame; } }

        public string error { get { return isDone ? "Cannot resolve destination host (offline)" : null; } }
    }

    internal static partial class Engine
    {
        static readonly List<Coroutine> routines = new List<Coroutine>();

        /// <summary>Runs the body to its first yield at once; an inactive GameObject can't start one.</summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null)
            {
                Log("Error: StartCoroutine: routine is null");
                return null;
            }
            if (!owner.go.activeInHierarchy)
            {
                Log("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, method = method };
            routines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (Coroutine co in routines)
            {
                if (which(co))
                {
                    co.done = true;
                }
            }
        }

        static void Advance(Coroutine co)
        {
            object current;
            try
            {
                if (!co.routine.MoveNext())
                {
                    co.done = true;
                    return;
                }
                current = co.routine.Current;
            }
            catch (Exception e)
            {
                co.done = true;
                LogException(e);
                return;
            }
            co.wait = current;
            co.frame = frame + 1;
            if (current is WaitForSeconds w)
            {
                co.due = clock + w.seconds;
            }
            else if (current is WaitForSecondsRealtime r)
            {
                co.due = realClock + r.seconds;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.wait is WaitForEndOfFrame || endOfFrame)
            {
                return co.wait is WaitForEndOfFrame && endOfFrame;
            }
            switch (co.wait)
            {
                case WWW www:
                    return www.isDone;
                case WaitForSeconds _:
                    return frame >= co.frame && clock >= co.due - 1e-6;
                case WaitForSecondsRealtime _:
                    return frame >= co.frame && realClock >= co.due - 1e-6;
                default:
                    // Any other yielded value, a Coroutine or an IEnumerator included, resumes on
                    // the next frame here, while Unity waits until that nested coroutine has
                    // finished.
                    return frame >= co.frame;
            }
        }

        /// <summary>Resumes the coroutines whose wait is over (or, at the end of the frame, the WaitForEndOfFrame ones).</summary>
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (!co.done && (co.owner.Destroyed || !co.owner.go.activeInHierarchy))
                {
                    co.done = true;
                }
                if (!co.done && Ready(co, endOfFrame))
                {
                    Advance(co);
                }
            }
            routines.RemoveAll(co => co.done);
        }
    }
}
