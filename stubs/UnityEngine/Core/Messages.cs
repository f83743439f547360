// Stand-in for UnityEngine (Unity engine): finds a script's message methods (Awake, Update...) by name, private too, as Unity does (the host's part).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class Messages
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();

        public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy;

        public static Messages For(Type type)
        {
            if (!cache.TryGetValue(type, out Messages messages))
            {
                messages = new Messages
                {
                    Awake = Find(type, "Awake"),
                    OnEnable = Find(type, "OnEnable"),
                    Start = Find(type, "Start"),
                    Update = Find(type, "Update"),
                    LateUpdate = Find(type, "LateUpdate"),
                    FixedUpdate = Find(type, "FixedUpdate"),
                    OnDisable = Find(type, "OnDisable"),
                    OnDestroy = Find(type, "OnDestroy"),
                };
                cache[type] = messages;
            }

            return messages;
        }

        public static MethodInfo Find(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(name, Declared, null, Type.EmptyTypes, null);
                if (method != null && !method.IsAbstract)
                {
                    return method;
                }
            }

            return null;
        }

        // A delegate for a per-frame message, or null when the script has none.
        public static Action Bind(MonoBehaviour target, MethodInfo method)
        {
            if (method == null)
            {
                return null;
            }

            if (method.ReturnType == typeof(void))
            {
                return (Action)Delegate.CreateDelegate(typeof(Action), target, method);
            }

            return () => Call(target, method);
        }

        public static object Call(MonoBehaviour target, MethodInfo method)
        {
            if (method == null)
            {
                return null;
            }

            try
            {
                return method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }
}
