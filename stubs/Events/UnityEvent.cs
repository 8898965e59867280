// Stand-in for Unity's events (UnityEngine.Events): UnityEvent and UnityAction, with the listeners a scene wires (persistent,
// copied with the object by Instantiate) and those the scripts add at run time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>The calls a scene wires: a delegate on a target object, with an optional fixed argument.</summary>
        [NonSerialized] internal List<(Delegate call, object[] arguments)> persistent = new List<(Delegate, object[])>();
        [NonSerialized] internal List<Delegate> runtime = new List<Delegate>();

        /// <summary>Scene data: a call wired in the scene (kept by Instantiate, its target pointed at the copy).</summary>
        public void AddPersistentListener(Delegate call, params object[] arguments) => persistent.Add((call, arguments));

        public void RemoveAllListeners() => runtime.Clear();

        internal void InvokeAll(object[] args)
        {
            foreach (var (call, arguments) in persistent.ToList())
            {
                if (call.Target is Object target && target == null) continue;
                Run(call, arguments.Length > 0 ? arguments : args);
            }
            foreach (Delegate call in runtime.ToList()) Run(call, args);
        }

        private static void Run(Delegate call, object[] args)
        {
            int count = call.Method.GetParameters().Length;
            try
            {
                call.DynamicInvoke(args.Take(count).Concat(Enumerable.Repeat<object>(null, Math.Max(0, count - args.Length))).ToArray());
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        internal UnityEventBase CopyPersistent(Func<object, object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var (call, arguments) in persistent)
            {
                object target = map(call.Target);
                Delegate rebound = call.Target == null || target == call.Target || call.Method.IsStatic ? call : Delegate.CreateDelegate(call.GetType(), target, call.Method);
                copy.persistent.Add((rebound, arguments.Select(a => map(a)).ToArray()));
            }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => runtime.Add(call);
        public void RemoveListener(UnityAction call) => runtime.Remove(call);
        public void Invoke() => InvokeAll(new object[0]);
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0) => InvokeAll(new object[] { arg0 });
    }
}
