// Stand-in for Unity's engine (UnityEngine): MonoBehaviour, the base of the game's scripts, with
// coroutines. The engine's frame loop (Engine) calls Awake, Start, Update and the other messages.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] internal List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(routine, this);
            routines.Add(co);
            co.Step();
            return co;
        }

        internal override void OnCloned()
        {
            awoken = false;
            started = false;
            routines = new List<Coroutine>();
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running coroutine: resumed by the frame loop after Update, once what it waits for is over.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        readonly MonoBehaviour owner;
        float resumeAt;
        int resumeFrame;
        Coroutine waitFor;
        internal bool done;

        internal Coroutine(IEnumerator routine, MonoBehaviour owner)
        {
            stack.Push(routine);
            this.owner = owner;
        }

        /// <summary>Resumes it if what it waits for is over.</summary>
        internal void Resume()
        {
            if (done || Time.frameCount < resumeFrame || Time.time < resumeAt) return;
            if (waitFor != null && !waitFor.done) return;
            Step();
        }

        internal void Step()
        {
            waitFor = null;
            resumeAt = 0;
            try
            {
                while (stack.Count > 0)
                {
                    IEnumerator top = stack.Peek();
                    if (!top.MoveNext()) { stack.Pop(); continue; }
                    object y = top.Current;
                    if (y is IEnumerator nested) { stack.Push(nested); continue; }
                    resumeFrame = Time.frameCount + 1;
                    if (y is WaitForSeconds w) { resumeAt = Time.time + w.seconds; resumeFrame = 0; }
                    else if (y is Coroutine c) waitFor = c;
                    return;
                }
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
            done = true;
            owner.routines.Remove(this);
        }
    }
}
