// Stand-in for Unity's UnityEngine.GameObject and Component: names, tags, layers, activation, components, lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Every GameObject ever made and not yet cleared after its destruction, in creation order.
        internal static readonly List<GameObject> All = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal bool activeField = true;
        private readonly Transform ownTransform;

        public GameObject() : this("New Game Object")
        {
        }

        // A RectTransform among the types makes the transform a RectTransform; the others are added.
        public GameObject(string name, params Type[] components) : this(name, Array.Exists(components, t => typeof(RectTransform).IsAssignableFrom(t)))
        {
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            IsAsset = Resources.Building;
            ownTransform = rect ? new RectTransform() : new Transform();
            Attach(ownTransform);
            All.Add(this);
        }

        // Stand-in: made while Resources ran a registered builder, so a prefab, not part of the scene.
        public bool IsAsset { get; }

        public GameObject gameObject => this;

        public Transform transform => ownTransform;

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Any int is stored in this stub, unlike Unity, which logs an error for a layer outside 0
        /// to 31 and does not set it.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf => activeField;

        // False for prefabs, which are not in the scene.
        public bool activeInHierarchy
        {
            get
            {
                Transform parent = ownTransform.parentField;
                return activeField && !IsAsset && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        // Runs OnEnable (and Awake the first time) or OnDisable at once for this object and its children.
        public void SetActive(bool value)
        {
            if (activeField != value)
            {
                activeField = value;
                Lifecycle.Refresh(this);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T match && !component.destroyed)
                {
                    return match;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (type.IsInstanceOfType(component) && !component.destroyed)
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component component in components)
            {
                if (component is T match && !component.destroyed)
                {
                    found.Add(match);
                }
            }
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // On an active object the new component's Awake and OnEnable run before this returns.
        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            if (component is MonoBehaviour behaviour)
            {
                Lifecycle.UpdateState(behaviour);
            }
            return component;
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                MonoBehaviour.All.Add(behaviour);
            }
            else if (component is Collider collider)
            {
                Collider.All.Add(collider);
            }
            else if (component is Animator animator)
            {
                Animator.All.Add(animator);
            }
        }

        internal void RemoveComponent(Component component)
        {
            component.dying = true;
            if (component is MonoBehaviour behaviour)
            {
                Lifecycle.UpdateState(behaviour);
                if (behaviour.awoken)
                {
                    Lifecycle.Call(behaviour, "OnDestroy", null);
                }
            }
            component.destroyed = true;
            components.Remove(component);
        }

        internal void DestroyHierarchy()
        {
            var family = new List<GameObject>();
            Collect(this, family);
            foreach (GameObject member in family)
            {
                member.dying = true;
            }
            Lifecycle.Refresh(this);
            foreach (GameObject member in family)
            {
                foreach (Component component in member.components.ToArray())
                {
                    if (component is MonoBehaviour behaviour && behaviour.awoken && !behaviour.destroyed)
                    {
                        Lifecycle.Call(behaviour, "OnDestroy", null);
                    }
                    component.destroyed = true;
                }
                member.destroyed = true;
            }
            ownTransform.parentField?.children.Remove(ownTransform);
        }

        private static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.ownTransform.children)
            {
                Collect(child.gameObject, into);
            }
        }

        // Calls the method on every script of the object (public or private, no parameter or one).
        public void SendMessage(string methodName) => SendMessage(methodName, null);

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.destroyed)
                {
                    received |= Lifecycle.Call(behaviour, methodName, value);
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name + "!");
            }
        }

        private bool InScene => !destroyed && !IsAsset && activeInHierarchy;

        // An object name, or a path of names joined by '/' (a leading '/' means from a root); active objects only.
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject go in All)
            {
                if (go.InScene && MatchesPath(go.ownTransform, parts))
                {
                    return go;
                }
            }
            return null;
        }

        private static bool MatchesPath(Transform t, string[] parts)
        {
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (i == 0 && parts[i].Length == 0 && parts.Length > 1)
                {
                    return t == null;
                }
                if (t == null || t.gameObject.name != parts[i])
                {
                    return false;
                }
                t = t.parentField;
            }
            return true;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws for an
        /// undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in All)
            {
                if (go.InScene && go.tag == tag)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;

        public Transform transform => owner?.transform;

        public string tag
        {
            get => owner.tag;
            set => owner.tag = value;
        }

        public override string name
        {
            get => owner != null ? owner.name : base.name;
            set
            {
                if (owner != null)
                {
                    owner.name = value;
                }
                else
                {
                    base.name = value;
                }
            }
        }

        public T GetComponent<T>() => owner.GetComponent<T>();

        public Component GetComponent(Type type) => owner.GetComponent(type);

        public T[] GetComponents<T>() => owner.GetComponents<T>();

        public void SendMessage(string methodName) => owner.SendMessage(methodName, null);

        public void SendMessage(string methodName, object value) => owner.SendMessage(methodName, value);
    }
}
