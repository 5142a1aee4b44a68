// Stand-in for the Unity player's script lifecycle: Awake, OnEnable, OnDisable, OnDestroy and messages by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

        /// <summary>
        /// Finds a method by name on the script's class or its bases, private or public, preferring
        /// the form whose parameters fit the value.
        /// </summary>
        internal static MethodInfo Find(Type type, string name, bool withValue)
        {
            string key = type.FullName + ":" + name + ":" + withValue;
            MethodInfo found;
            if (cache.TryGetValue(key, out found))
            {
                return found;
            }
            MethodInfo fallback = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    int count = m.GetParameters().Length;
                    if (count == (withValue ? 1 : 0))
                    {
                        found = m;
                        break;
                    }
                    if (fallback == null && count <= 1)
                    {
                        fallback = m;
                    }
                }
            }
            found = found ?? fallback;
            cache[key] = found;
            return found;
        }

        /// <summary>
        /// Runs the message if the script has it; an exception is logged and the caller goes on.
        /// </summary>
        internal static object Call(MonoBehaviour target, string name, object value = null)
        {
            MethodInfo method = Find(target.GetType(), name, value != null);
            if (method == null)
            {
                return null;
            }
            return Invoke(target, method, value);
        }

        internal static bool Send(MonoBehaviour target, string name, object value)
        {
            MethodInfo method = Find(target.GetType(), name, value != null);
            if (method == null)
            {
                return false;
            }
            Invoke(target, method, value);
            return true;
        }

        static object Invoke(MonoBehaviour target, MethodInfo method, object value)
        {
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = parameters.Length == 0 ? null : new object[] { Convert(value, parameters[0]) };
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return null;
        }

        static object Convert(object value, ParameterInfo parameter)
        {
            Type type = parameter.ParameterType;
            if (value == null)
            {
                return parameter.HasDefaultValue ? parameter.DefaultValue : (type.IsValueType ? Activator.CreateInstance(type) : null);
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, value);
            }
            return System.Convert.ChangeType(value, type);
        }
    }

    internal static class Lifecycle
    {
        /// <summary>
        /// Wakes every script below go that is active now: Awake then OnEnable, script by script,
        /// parents before children. A script that deactivates something stops the walk there.
        /// </summary>
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour behaviour = c as MonoBehaviour;
                if (behaviour != null && go.activeInHierarchy)
                {
                    Wake(behaviour);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Activate(child.gameObject);
            }
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (behaviour.destroyed)
            {
                return;
            }
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Messages.Call(behaviour, "Awake");
            }
            if (behaviour.enabled && behaviour.gameObject.activeInHierarchy && !behaviour.destroyed)
            {
                Enable(behaviour);
            }
        }

        internal static void Enable(MonoBehaviour behaviour)
        {
            if (!behaviour.enableCalled)
            {
                behaviour.enableCalled = true;
                Messages.Call(behaviour, "OnEnable");
            }
        }

        internal static void Disable(MonoBehaviour behaviour)
        {
            if (behaviour.enableCalled)
            {
                behaviour.enableCalled = false;
                Messages.Call(behaviour, "OnDisable");
            }
        }

        /// <summary>
        /// Runs OnDisable below go and stops the coroutines of its scripts.
        /// </summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour behaviour = c as MonoBehaviour;
                if (behaviour != null)
                {
                    Coroutines.Stop(behaviour, r => true);
                    Disable(behaviour);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        internal static void SendToHierarchy(GameObject go, string message)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour behaviour = c as MonoBehaviour;
                if (behaviour != null && behaviour.awoken && !behaviour.destroyed)
                {
                    Messages.Call(behaviour, message);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                SendToHierarchy(child.gameObject, message);
            }
        }

        /// <summary>
        /// Destroys at once: OnDisable, then OnDestroy for scripts that woke, children first.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToArray())
                {
                    DestroyComponent(c);
                }
                go.transform.Detach();
                go.destroyed = true;
                return;
            }
            Component component = obj as Component;
            if (component != null)
            {
                // A Transform is skipped here without a message, while Unity refuses the same call
                // and logs an error that the transform component can't be destroyed.
                if (component is Transform)
                {
                    return;
                }
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && component.gameObject.activeInHierarchy)
                {
                    Coroutines.Stop(behaviour, r => true);
                    Disable(behaviour);
                }
                DestroyComponent(component);
                component.gameObject.components.Remove(component);
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour behaviour = c as MonoBehaviour;
            if (behaviour != null)
            {
                Coroutines.Stop(behaviour, r => true);
                EngineLoop.CancelInvokes(behaviour, null);
                if (behaviour.awoken && !c.destroyed)
                {
                    Messages.Call(behaviour, "OnDestroy");
                }
            }
            c.destroyed = true;
        }
    }
}
