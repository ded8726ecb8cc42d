// Stand-in for the Unity engine: finding and calling the messages (Awake, Update, ...) by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags k_Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        /// <summary>
        /// The parameterless method of that name, private ones too, declared by the most derived
        /// class: a subclass's declaration hides the base's. Null when none has one.
        /// </summary>
        internal static MethodInfo Find(Type type, string name)
        {
            Dictionary<string, MethodInfo> methods;
            if (!s_Cache.TryGetValue(type, out methods)) {
                methods = new Dictionary<string, MethodInfo>();
                s_Cache[type] = methods;
            }

            MethodInfo found;
            if (methods.TryGetValue(name, out found))
                return found;

            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType) {
                found = t.GetMethod(name, k_Declared, null, Type.EmptyTypes, null);
                if (found != null)
                    break;
            }
            methods[name] = found;
            return found;
        }

        /// <summary>
        /// Sends the message if the behaviour's class has it; returns what the method returned.
        /// </summary>
        internal static object Send(MonoBehaviour behaviour, string name)
        {
            MethodInfo method = Find(behaviour.GetType(), name);
            return method == null ? null : Call(behaviour, method);
        }

        /// <summary>
        /// An exception is logged and the caller goes on, as Unity does.
        /// </summary>
        internal static object Call(MonoBehaviour behaviour, MethodInfo method)
        {
            try {
                return method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
            } catch (Exception e) {
                Debug.LogException(e);
                return null;
            }
        }
    }
}
