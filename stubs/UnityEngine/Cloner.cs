// Stand-in for Unity's serialization as Instantiate uses it: serialized fields are copied, references inside the copy point at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>
        /// Public fields and [SerializeField] ones of a type Unity can serialize, as Unity copies them.
        /// </summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<FieldInfo> result = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || !IsSerializable(f.FieldType))
                    {
                        continue;
                    }
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                    {
                        result.Add(f);
                    }
                }
            }
            fields = result.ToArray();
            fieldCache[type] = fields;
            return fields;
        }

        static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsValueType)
            {
                // Only UnityEngine structs count here, while Unity also serializes a struct of its
                // own marked [Serializable].
                return type.Namespace == "UnityEngine";
            }
            Type element = ElementType(type);
            if (element != null)
            {
                return ElementType(element) == null && IsSerializable(element);
            }
            return type.IsClass && !type.IsAbstract && !type.IsGenericType && type.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(type);
        }

        internal static Type ElementType(Type type)
        {
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                return type.GetElementType();
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return type.GetGenericArguments()[0];
            }
            return null;
        }

        /// <summary>
        /// Copies a hierarchy into new objects outside the scene; map receives old to new for every
        /// object and component.
        /// </summary>
        internal static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CloneObjects(source, map, pairs);
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            return copy;
        }

        static GameObject CloneObjects(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeFlag = source.activeFlag;
            map[source] = copy;
            foreach (Component c in source.components)
            {
                Component nc = c is Transform ? copy.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform))
                {
                    nc.owner = copy;
                    copy.components.Add(nc);
                }
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneObjects(child.gameObject, map, pairs);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Unity's serializer never leaves a serialized string, array, list or serializable class
        /// null: a new component starts with empty ones.
        /// </summary>
        internal static void FillSerializedDefaults(object target, int depth = 0)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type type = f.FieldType;
                if (f.GetValue(target) != null || typeof(Object).IsAssignableFrom(type) || type.IsValueType)
                {
                    continue;
                }
                if (type == typeof(string))
                {
                    f.SetValue(target, string.Empty);
                }
                else if (type.IsArray)
                {
                    f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (depth < 7)
                {
                    object value = Activator.CreateInstance(type, true);
                    FillSerializedDefaults(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        internal static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), map));
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            Object unityObject = value as Object;
            if (!ReferenceEquals(unityObject, null))
            {
                object mapped;
                return map.TryGetValue(unityObject, out mapped) ? mapped : value;
            }
            Type type = value.GetType();
            if (type.IsValueType || type == typeof(string))
            {
                return value;
            }
            if (type.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(CopyValue(source.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            object instance = Activator.CreateInstance(type, true);
            CopyFields(value, instance, map);
            return instance;
        }

        /// <summary>
        /// Instantiate: copies the object's hierarchy (a component brings its object along), puts the
        /// copy in the scene and wakes it if active.
        /// </summary>
        internal static Object InstantiateInScene(Object original, Transform parent)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceObject = original as GameObject;
            if (sourceObject == null && original is Component)
            {
                sourceObject = ((Component)original).gameObject;
            }
            if (sourceObject == null)
            {
                Object asset = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, asset, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
                asset.name = original.name + "(Clone)";
                return asset;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(sourceObject, map);
            copy.name = sourceObject.name + "(Clone)";
            if (parent != null)
            {
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
            }
            else
            {
                if (sourceObject.transform.parent != null)
                {
                    copy.transform.localPosition = sourceObject.transform.position;
                    copy.transform.localRotation = sourceObject.transform.rotation;
                }
                copy.inScene = true;
                EngineLoop.AddRoot(copy);
            }
            Lifecycle.Activate(copy);
            return (Object)map[original];
        }
    }
}
