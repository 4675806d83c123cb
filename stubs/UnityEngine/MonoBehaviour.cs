// Stand-in for UnityEngine.MonoBehaviour: scripts, their coroutines and Invoke timers, run by the engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        internal bool m_started;
        internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();
        internal readonly List<Invocation> m_invokes = new List<Invocation>();

        public bool useGUILayout = true;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = Engine.Invoke(this, methodName, value) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine(routine, methodName);
        }

        public Coroutine StartCoroutine_Auto(IEnumerator routine)
        {
            return StartCoroutine(routine);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            Coroutine co = new Coroutine(this, routine, methodName);
            if (m_gameObject == null || !m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                co.m_done = true;
                return co;
            }
            m_coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in m_coroutines.ToArray())
                if (co.m_methodName == methodName)
                    co.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in m_coroutines.ToArray())
                if (co.m_root == routine)
                    co.Stop();
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in m_coroutines.ToArray())
                co.Stop();
        }

        public void Invoke(string methodName, float time)
        {
            m_invokes.Add(new Invocation(methodName, Time.time + time, -1f));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            m_invokes.Add(new Invocation(methodName, Time.time + time, repeatRate));
        }

        public void CancelInvoke()
        {
            m_invokes.Clear();
        }

        public void CancelInvoke(string methodName)
        {
            m_invokes.RemoveAll(i => i.method == methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return m_invokes.Exists(i => i.method == methodName);
        }

        public bool IsInvoking()
        {
            return m_invokes.Count > 0;
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        // Called by the frame loop after Update: resumes coroutines and runs due Invoke timers.
        internal void Tick()
        {
            foreach (Coroutine co in m_coroutines.ToArray())
                if (!m_destroyed && m_gameObject.activeInHierarchy)
                    co.Tick();
            m_coroutines.RemoveAll(co => co.m_done);
            foreach (Invocation inv in m_invokes.ToArray())
            {
                if (m_destroyed || inv.due > Time.time || !m_invokes.Contains(inv))
                    continue;
                if (inv.repeat < 0f)
                    m_invokes.Remove(inv);
                else
                    inv.due += Math.Max(inv.repeat, 0.0001f);
                Engine.Call(this, inv.method, null, false);
            }
        }

        internal class Invocation
        {
            public readonly string method;
            public float due;
            public readonly float repeat;

            public Invocation(string method, float due, float repeat)
            {
                this.method = method;
                this.due = due;
                this.repeat = repeat;
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    // A running coroutine: a stack of enumerators, resumed once a frame until it is done.
    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour m_owner;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal readonly IEnumerator m_root;
        internal readonly string m_methodName;
        internal bool m_done;
        float m_waitUntil = -1f;
        object m_waitFor;
        int m_frame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_owner = owner;
            m_root = routine;
            m_methodName = methodName;
            m_stack.Push(routine);
        }

        internal void Stop()
        {
            m_done = true;
            m_owner.m_coroutines.Remove(this);
        }

        internal void Tick()
        {
            if (m_done || Time.frameCount <= m_frame)
                return;
            if (m_waitUntil >= 0f && Time.time < m_waitUntil)
                return;
            Coroutine inner = m_waitFor as Coroutine;
            if (inner != null && !inner.m_done)
                return;
            AsyncOperation op = m_waitFor as AsyncOperation;
            if (op != null && !op.isDone)
                return;
            Step();
        }

        internal void Step()
        {
            m_waitUntil = -1f;
            m_waitFor = null;
            while (!m_done && m_stack.Count > 0)
            {
                IEnumerator top = m_stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                    m_stack.Clear();
                }
                if (!more)
                {
                    if (m_stack.Count > 0)
                        m_stack.Pop();
                    continue;
                }
                object current = top.Current;
                IEnumerator nested = current as IEnumerator;
                if (nested != null)
                {
                    m_stack.Push(nested);
                    continue;
                }
                WaitForSeconds wait = current as WaitForSeconds;
                if (wait != null)
                    m_waitUntil = Time.time + wait.m_seconds;
                else
                    m_waitFor = current;
                m_frame = Time.frameCount;
                return;
            }
            m_done = true;
        }
    }
}
