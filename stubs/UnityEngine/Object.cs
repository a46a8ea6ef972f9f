// Stand-in for Unity's UnityEngine.Object: a destroyed object equals null; Instantiate deep-clones, Destroy removes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        private static int lastId;

        internal readonly int id = ++lastId;
        internal bool destroyed;
        internal bool dying;
        private string objectName = "";

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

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

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other)
        {
            if (other is null)
            {
                return IsNull(this);
            }
            return other is Object o && this == o;
        }

        public override int GetHashCode() => id;

        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, false, Vector3.zero, Quaternion.identity);
        }

        // The copy keeps the original's local position, rotation and scale under parent.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, null, true, position, rotation);
        }

        // At the end of this frame (Engine.Step), or of the frame where t seconds of scaled time have passed.
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
            {
                Engine.ScheduleDestroy(obj, t);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.DestroyHierarchy();
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed: destroy its GameObject.");
            }
            else if (obj is Component component && component.gameObject != null)
            {
                component.gameObject.RemoveComponent(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static Object Clone(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Only GameObjects and components can be cloned in this stub, unlike Unity, which also
            // instantiates other objects such as ScriptableObjects.
            if (source == null)
            {
                throw new NotSupportedException("Only GameObjects and components can be instantiated.");
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyHierarchy(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from)
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            Transform root = copy.transform;
            if (parent != null)
            {
                root.Attach(parent);
            }
            else if (source.transform.parent != null)
            {
                root.localPosition = source.transform.position;
                root.localRotation = source.transform.rotation;
            }
            if (place)
            {
                root.position = position;
                root.rotation = rotation;
            }
            Lifecycle.Refresh(copy);
            return map[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeField = source.activeSelf;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                if (component is Transform || component.destroyed)
                {
                    continue;
                }
                Component made = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(made);
                map[component] = made;
            }
            foreach (Transform child in source.transform.children)
            {
                CopyHierarchy(child.gameObject, map).transform.Attach(copy.transform);
            }
            return copy;
        }

        // Unity's serialized state: public and [SerializeField] fields of the scripts, every setting of the
        // built-in components; [NonSerialized] and readonly fields keep what the constructor gave them.
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour behaviour)
            {
                ((Behaviour)to).enabledField = behaviour.enabledField;
            }
            for (Type type = from.GetType(); !IsEngineBase(type); type = type.BaseType)
            {
                bool builtIn = type.Assembly == typeof(Object).Assembly && (type.Namespace ?? "").StartsWith("UnityEngine");
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                foreach (FieldInfo field in type.GetFields(flags))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if (!builtIn && !field.IsPublic && !HasSerializeField(field))
                    {
                        continue;
                    }
                    field.SetValue(to, Remap(field.GetValue(from), map));
                }
            }
        }

        private static bool IsEngineBase(Type type)
        {
            return type == null || type == typeof(object) || type == typeof(Object) || type == typeof(Component)
                || type == typeof(Behaviour) || type == typeof(MonoBehaviour) || type == typeof(Transform);
        }

        private static bool HasSerializeField(FieldInfo field)
        {
            foreach (CustomAttributeData attribute in field.CustomAttributes)
            {
                if (attribute.AttributeType.Name == "SerializeField")
                {
                    return true;
                }
            }
            return false;
        }

        // References into the copied hierarchy point at the copy; lists and arrays are new instances.
        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object reference)
            {
                return map.TryGetValue(reference, out Object mapped) ? mapped : value;
            }
            if (value is Array array && array.Rank == 1)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            if (value is UnityEventBase unityEvent)
            {
                return unityEvent.Copy();
            }
            // Any other value is shared by reference between original and copy in this stub. Unity
            // differs in two ways. An instance of a plain [Serializable] class gets its own
            // serialized copy in the clone. A field of a type Unity does not serialize, such as a
            // Dictionary, keeps the value it was initialised with.
            return value;
        }
    }
}
