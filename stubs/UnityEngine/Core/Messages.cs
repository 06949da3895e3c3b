// Part of the engine stand-in: finds and calls the scripts' message methods (Awake, Update, OnTriggerEnter...)
// by name on the most derived type that declares them, private ones too, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>The overloads of a message, from the most derived type that declares one.</summary>
        static MethodInfo[] Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            found = Array.Empty<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
            {
                var list = new List<MethodInfo>();
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
                if (list.Count > 0) { found = list.ToArray(); break; }
            }
            cache[(type, name)] = found;
            return found;
        }

        public static bool Has(object target, string name) { return Find(target.GetType(), name).Length > 0; }

        /// <summary>Calls the message with the argument when it takes one; returns what it returned.</summary>
        public static object Invoke(object target, string name, object arg = null)
        {
            MethodInfo[] methods = Find(target.GetType(), name);
            if (methods.Length == 0) return null;
            MethodInfo m = methods[0];
            foreach (MethodInfo candidate in methods)
            {
                ParameterInfo[] ps = candidate.GetParameters();
                if (ps.Length == 1 && arg != null && ps[0].ParameterType.IsInstanceOfType(arg)) { m = candidate; break; }
                if (ps.Length == 0 && arg == null) m = candidate;
            }
            return Call(target, m, arg);
        }

        static object Call(object target, MethodInfo m, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>SendMessage: calls the method if the script has one; true when it did.</summary>
        public static bool Send(MonoBehaviour target, string name, object arg)
        {
            if (Find(target.GetType(), name).Length == 0) return false;
            Run(target, name, arg);
            return true;
        }

        /// <summary>Calls a message; one that returns IEnumerator (Start, OnTriggerEnter...) runs as a coroutine.</summary>
        public static void Run(MonoBehaviour target, string name, object arg = null)
        {
            if (Find(target.GetType(), name).Length == 0) return;
            object result = Invoke(target, name, arg);
            if (result is IEnumerator routine && target.gameObject.activeInHierarchy) Coroutines.Start(target, routine, null);
        }
    }
}
