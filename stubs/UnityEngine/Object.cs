// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextInstanceId;
        readonly int instanceId = ++nextInstanceId;
        internal bool destroyed;
        string objectName = string.Empty;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        /// <summary>
        /// A destroyed object compares equal to null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return (other == null || other is Object) && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.InstantiateInScene(original, null);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.InstantiateInScene(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.InstantiateInScene(original, parent);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        /// <summary>
        /// Takes effect at the end of the frame, or t seconds of game time later.
        /// </summary>
        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
            {
                EngineLoop.ScheduleDestroy(obj, t);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go != null)
            {
                // A child object marks its root here, while Unity works only on root objects and
                // logs a warning for any other.
                go.transform.root.gameObject.keepOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        /// <summary>
        /// Only objects active in the scene are found.
        /// </summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject root in EngineLoop.Roots())
            {
                if (type == typeof(GameObject) && root.activeInHierarchy)
                {
                    return root;
                }
                Component found = root.FindInChildren(type, false);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool inScene;
        internal bool keepOnLoad;
        readonly Transform ownTransform;

        /// <summary>
        /// Any text is taken as a tag here, while Unity throws when a tag is set that is not
        /// defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool placeInScene)
        {
            this.name = name;
            // Every object gets a RectTransform here, while a GameObject created with new in Unity
            // gets a plain Transform.
            ownTransform = new RectTransform();
            ownTransform.owner = this;
            components.Add(ownTransform);
            if (placeInScene)
            {
                inScene = true;
                EngineLoop.AddRoot(this);
            }
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!activeFlag || destroyed)
                {
                    return false;
                }
                Transform parent = ownTransform.parent;
                return parent == null ? inScene : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeFlag = value;
            bool isActive = activeInHierarchy;
            if (!wasActive && isActive)
            {
                Lifecycle.Activate(this);
            }
            else if (wasActive && !isActive)
            {
                Lifecycle.Deactivate(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// On an active scene object the new component wakes at once: Awake, then OnEnable.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            Cloner.FillSerializedDefaults(component);
            component.owner = this;
            components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                if (activeInHierarchy)
                {
                    Lifecycle.Wake(behaviour);
                }
            }
            return component;
        }

        public T GetComponent<T>()
        {
            object found = GetComponent(typeof(T));
            return found == null ? default(T) : (T)found;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    result.Add((T)(object)c);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        /// <summary>
        /// Depth first, this object first; without includeInactive only active objects count.
        /// </summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            object found = FindInChildren(typeof(T), includeInactive);
            return found == null ? default(T) : (T)found;
        }

        internal Component FindInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return null;
            }
            Component own = GetComponent(type);
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in ownTransform.children)
            {
                Component found = child.gameObject.FindInChildren(type, includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectInChildren(result, includeInactive);
            return result.ToArray();
        }

        void CollectInChildren<T>(List<T> result, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            result.AddRange(GetComponents<T>());
            foreach (Transform child in ownTransform.children)
            {
                child.gameObject.CollectInChildren(result, includeInactive);
            }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>
        /// Calls the named method on every script of this object; inactive objects get nothing.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour behaviour = c as MonoBehaviour;
                if (behaviour != null && !behaviour.destroyed)
                {
                    received |= Messages.Send(behaviour, methodName, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>
        /// Finds an active object by name, or by a path such as "A/B" that ends at it; a leading
        /// "/" makes A a root.
        /// </summary>
        public static GameObject Find(string name)
        {
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject root in EngineLoop.Roots())
            {
                GameObject found = FindNamed(root, parts, fromRoot);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static GameObject FindNamed(GameObject go, string[] parts, bool fromRoot)
        {
            if (!go.activeInHierarchy)
            {
                return null;
            }
            if (go.name == parts[parts.Length - 1] && EndsWithPath(go, parts, fromRoot))
            {
                return go;
            }
            foreach (Transform child in go.transform.children)
            {
                GameObject found = FindNamed(child.gameObject, parts, fromRoot);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static bool EndsWithPath(GameObject go, string[] parts, bool fromRoot)
        {
            Transform t = go.transform;
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
            {
                if (t == null || t.name != parts[i])
                {
                    return false;
                }
            }
            return !fromRoot || t == null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that no object carries gives an empty array here, while Unity throws when
            // asked for a tag that is not defined in the project.
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject root in EngineLoop.Roots())
            {
                CollectTagged(root, tag, result);
            }
            return result.ToArray();
        }

        static void CollectTagged(GameObject go, string tag, List<GameObject> result)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            if (go.tag == tag)
            {
                result.Add(go);
            }
            foreach (Transform child in go.transform.children)
            {
                CollectTagged(child.gameObject, tag, result);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName, object value)
        {
            owner.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;

        /// <summary>
        /// Turning a script on or off on an active object runs OnEnable or OnDisable.
        /// </summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                MonoBehaviour behaviour = this as MonoBehaviour;
                if (behaviour != null && owner != null && owner.activeInHierarchy && behaviour.awoken)
                {
                    if (value)
                    {
                        Lifecycle.Enable(behaviour);
                    }
                    else
                    {
                        Lifecycle.Disable(behaviour);
                    }
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && owner != null && owner.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool enableCalled;
        internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        /// <summary>
        /// Only coroutines started by name can be stopped by name.
        /// </summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = Messages.Call(this, methodName, value) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Coroutines.Stop(this, c => c.methodName == methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutines.Stop(this, c => c == routine);
        }

        public void StopAllCoroutines()
        {
            Coroutines.Stop(this, c => true);
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineLoop.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            EngineLoop.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.CancelInvokes(this, methodName);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            // The new asset gets no Awake or OnEnable call here, while Unity's CreateInstance runs
            // both on the new instance.
            ScriptableObject asset = (ScriptableObject)Activator.CreateInstance(type, true);
            Cloner.FillSerializedDefaults(asset);
            return asset;
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }
}
