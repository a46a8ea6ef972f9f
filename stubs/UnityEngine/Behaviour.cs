// Stand-in for Unity's UnityEngine.Behaviour and MonoBehaviour: enabling, the script lifecycle, Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledField = true;

        // On a script, false to true runs OnEnable and true to false OnDisable; a disabled script gets no Update.
        public bool enabled
        {
            get
            {
                return enabledField;
            }
            set
            {
                if (enabledField != value)
                {
                    enabledField = value;
                    if (this is MonoBehaviour behaviour)
                    {
                        Lifecycle.UpdateState(behaviour);
                    }
                }
            }
        }

        public bool isActiveAndEnabled => enabledField && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        // Every script attached to a GameObject, in creation order (the order Start runs in).
        internal static readonly List<MonoBehaviour> All = new List<MonoBehaviour>();

        internal bool awoken;
        internal bool started;
        internal bool enabledState;

        // Calls the named method (public or private, no parameter) after time seconds of scaled time.
        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time);
        }

        // Runs the routine at once up to its first yield, then on in each frame's coroutine phase.
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int resumeFrame;
        internal double resumeTime;
        internal Coroutine waitingFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // Finds and calls the scripts' message methods (Awake, Update, OnTriggerEnter...) by name.
    internal static class Lifecycle
    {
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(flags))
                {
                    if (method.Name == name && !method.IsGenericMethodDefinition && method.GetParameters().Length <= 1)
                    {
                        found = method;
                        break;
                    }
                }
            }
            methods[(type, name)] = found;
            return found;
        }

        // Returns whether the script has the method. A single parameter gets arg (or its type's default).
        internal static bool Call(MonoBehaviour target, string name, object arg)
        {
            MethodInfo method = Find(target.GetType(), name);
            if (method == null)
            {
                return false;
            }
            object[] args = null;
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters.Length == 1)
            {
                Type type = parameters[0].ParameterType;
                args = new[] { arg ?? (type.IsValueType ? Activator.CreateInstance(type) : null) };
            }
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        // Brings a script in line with its object: Awake once the object is active in the hierarchy,
        // then OnEnable or OnDisable as "enabled and active" changes.
        internal static void UpdateState(MonoBehaviour b)
        {
            GameObject go = b.gameObject;
            if (go == null || go.IsAsset || b.destroyed)
            {
                return;
            }
            if (!b.awoken && !go.dying && !b.dying && go.activeInHierarchy)
            {
                b.awoken = true;
                Call(b, "Awake", null);
            }
            bool active = !go.destroyed && !go.dying && go.activeInHierarchy;
            bool want = active && !b.destroyed && !b.dying && b.enabledField;
            if (want && !b.enabledState)
            {
                b.enabledState = true;
                Call(b, "OnEnable", null);
            }
            else if (!want && b.enabledState)
            {
                b.enabledState = false;
                if (!active || b.dying)
                {
                    Engine.StopCoroutines(b);
                }
                Call(b, "OnDisable", null);
            }
        }

        // UpdateState for every script of the object and its descendants, parents first.
        internal static void Refresh(GameObject go)
        {
            if (go.IsAsset || go.destroyed)
            {
                return;
            }
            foreach (Component component in go.components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    UpdateState(behaviour);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }
    }
}
