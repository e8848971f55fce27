// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners and scene-set persistent calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // A call set in the scene: the target's public method, with a fixed argument (invariant text) or the event's own.
    [Serializable]
    public class PersistentCall
    {
        public UnityEngine.Object target;
        public string method;
        public string argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] List<Delegate> calls;

        // Like Unity: runtime listeners only; the scene's persistent calls stay.
        public void RemoveAllListeners() => calls?.Clear();
        protected void Add(Delegate d) => (calls ??= new List<Delegate>()).Add(d);

        // Runs the persistent calls, then returns the runtime listeners as they were when Invoke began.
        protected Delegate[] Prepare(object[] args)
        {
            var runtime = calls?.ToArray() ?? Array.Empty<Delegate>();
            foreach (var c in persistentCalls.ToArray()) Call(c, args);
            return runtime;
        }

        static void Call(PersistentCall c, object[] args)
        {
            if (c.target == null || string.IsNullOrEmpty(c.method)) return;
            // Methods are matched by name and parameter count only, so the first public one of
            // that name with the right count is taken whatever its parameter types, unlike Unity,
            // which matches the stored argument type.
            var methods = c.target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).Where(m => m.Name == c.method).ToArray();
            MethodInfo method;
            object[] pass;
            if (!string.IsNullOrEmpty(c.argument))
            {
                method = methods.FirstOrDefault(m => m.GetParameters().Length == 1);
                pass = method == null ? null : new[] { ConvertArg(c.argument, method.GetParameters()[0].ParameterType) };
            }
            else
            {
                int n = args?.Length ?? 0;
                method = methods.FirstOrDefault(m => m.GetParameters().Length == n) ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0);
                pass = method == null || method.GetParameters().Length == 0 ? null : args;
            }
            // An unfound method throws here, while Unity skips a persistent call it cannot
            // resolve.
            if (method == null) throw new MissingMethodException(c.target.GetType().Name, c.method);
            try { method.Invoke(c.target, pass); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        static object ConvertArg(string s, Type t) =>
            t.IsEnum ? Enum.Parse(t, s, true) : Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke() { foreach (UnityAction a in Prepare(null)) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Prepare(new object[] { arg0 })) a(arg0); }
    }
}
