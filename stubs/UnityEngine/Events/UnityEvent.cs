// Stand-in for UnityEngine.Events: UnityEvent with the calls the inspector binds and the listeners code adds.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// One inspector binding: a public method on a script of the target object, with a fixed
    /// argument or, when none is given, the event's own.
    /// </summary>
    [Serializable]
    public class PersistentCall
    {
        public GameObject target;
        public string methodName;
        public string argument;

        internal void Invoke(object dynamicArgument)
        {
            if (target == null)
            {
                return;
            }
            // Only scripts on the target are searched, and the first one with a matching public
            // method wins, while Unity binds a call to one chosen component or to the GameObject
            // itself, so a binding such as GameObject.SetActive only logs "No method" here.
            foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
            {
                MethodInfo method = FindMethod(script.GetType());
                if (method == null)
                {
                    continue;
                }
                ParameterInfo[] parameters = method.GetParameters();
                object[] args = null;
                if (parameters.Length == 1)
                {
                    Type type = parameters[0].ParameterType;
                    args = new[] { argument == null ? dynamicArgument : ParseArgument(type) };
                }
                try
                {
                    method.Invoke(script, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
                return;
            }
            Debug.LogError("No method " + methodName + " on " + target.name);
        }

        MethodInfo FindMethod(Type type)
        {
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (m.Name == methodName && m.GetParameters().Length <= 1)
                {
                    return m;
                }
            }
            return null;
        }

        object ParseArgument(Type type)
        {
            if (type == typeof(string))
            {
                return argument;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, argument);
            }
            return System.Convert.ChangeType(argument, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        /// <summary>
        /// Inspector bindings first, then listeners added in code, as Unity orders them.
        /// </summary>
        internal void InvokePersistent(object argument)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                call.Invoke(argument);
            }
        }

        /// <summary>
        /// Removes the listeners added in code; inspector bindings stay.
        /// </summary>
        public abstract void RemoveAllListeners();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public override void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            InvokePersistent(null);
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        /// <summary>
        /// This generic event has no RemoveListener, which Unity's UnityEvent&lt;T0&gt; provides.
        /// </summary>
        public override void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}
