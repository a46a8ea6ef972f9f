// Stand-in for Unity's player loop: the frame step the host drives (Engine), Time, Debug, and plain trigger physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Stand-in: the host calls Step once a frame; nothing runs between steps but what the host calls.
    public static class Engine
    {
        private sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Due;
            public bool Done;
        }

        private const double Slack = 1e-6;

        // Scaled time in double, so timers do not drift.
        internal static double Now;

        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(Object Target, double Due)> destroys = new List<(Object, double)>();
        private static HashSet<long> contacts = new HashSet<long>();

        // The tween stand-in steps its tweens here, with the frame's scaled delta time.
        public static event Action<float> Tweens;

        // Live scene objects (not destroyed, not prefabs) in creation order.
        public static IEnumerable<GameObject> SceneObjects => GameObject.All.Where(go => !go.destroyed && !go.IsAsset).ToArray();

        // input, if given, is the frame's touch: it comes after the Starts, as the event system's does, and
        // what it enables starts before this frame's updates.
        public static void Step(float dt, Action input = null)
        {
            Time.Advance(dt);
            RunStarts();
            if (input != null)
            {
                input();
                RunStarts();
            }
            // FixedUpdate runs exactly once per Step here, whatever dt is; Unity runs it on a
            // fixed timestep, so it may run zero or several times in one frame.
            Broadcast("FixedUpdate");
            RunPhysics();
            Broadcast("Update");
            RunInvokes();
            RunCoroutines();
            Animator.RunEvents();
            Tweens?.Invoke(Time.deltaTime);
            Broadcast("LateUpdate");
            RunDestroys();
            GameObject.All.RemoveAll(go => go.destroyed);
            MonoBehaviour.All.RemoveAll(b => b.destroyed);
            Collider.All.RemoveAll(c => c.destroyed);
            Animator.All.RemoveAll(a => a.destroyed);
        }

        // Start once, before the first Update, for enabled scripts on active objects; scripts made meanwhile join in.
        private static void RunStarts()
        {
            for (int i = 0; i < MonoBehaviour.All.Count; i++)
            {
                MonoBehaviour b = MonoBehaviour.All[i];
                if (!b.started && b.enabledState && !b.destroyed)
                {
                    b.started = true;
                    Lifecycle.Call(b, "Start", null);
                }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in MonoBehaviour.All.ToArray())
            {
                if (b.started && b.enabledState && !b.destroyed && Lifecycle.Find(b.GetType(), message) != null)
                {
                    Lifecycle.Call(b, message, null);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            if (Lifecycle.Find(owner.GetType(), method) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            invokes.Add(new InvokeEntry { Owner = owner, Method = method, Due = Now + delay });
        }

        // Timers run on scaled time as long as their script is not destroyed.
        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in invokes.ToArray())
            {
                if (entry.Done)
                {
                    continue;
                }
                if (entry.Owner.destroyed)
                {
                    entry.Done = true;
                    continue;
                }
                if (Now + Slack < entry.Due)
                {
                    continue;
                }
                entry.Done = true;
                Lifecycle.Call(entry.Owner, entry.Method, null);
            }
            invokes.RemoveAll(entry => entry.Done);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy || owner.destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(owner, routine);
            coroutines.Add(coroutine);
            Resume(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in coroutines)
            {
                if (coroutine.owner == owner)
                {
                    coroutine.done = true;
                }
            }
        }

        // Runs to the next yield: null waits a frame, WaitForSeconds its time, a Coroutine its end,
        // and a nested IEnumerator runs through first.
        private static void Resume(Coroutine coroutine)
        {
            while (!coroutine.done && coroutine.stack.Count > 0)
            {
                IEnumerator top = coroutine.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    coroutine.done = true;
                    return;
                }
                if (!more)
                {
                    coroutine.stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    coroutine.stack.Push(nested);
                    continue;
                }
                coroutine.resumeFrame = Time.frameCount + 1;
                coroutine.resumeTime = yielded is WaitForSeconds wait ? Now + wait.seconds : 0.0;
                coroutine.waitingFor = yielded as Coroutine;
                return;
            }
            coroutine.done = true;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                MonoBehaviour owner = coroutine.owner;
                if (owner.destroyed || owner.gameObject == null || !owner.gameObject.activeInHierarchy)
                {
                    coroutine.done = true;
                }
                if (coroutine.done || Time.frameCount < coroutine.resumeFrame || Now + Slack < coroutine.resumeTime)
                {
                    continue;
                }
                if (coroutine.waitingFor == null || coroutine.waitingFor.done)
                {
                    Resume(coroutine);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            destroys.Add((target, Now + Math.Max(0f, delay)));
        }

        private static void RunDestroys()
        {
            var due = destroys.FindAll(d => d.Due <= Now + Slack);
            destroys.RemoveAll(d => d.Due <= Now + Slack);
            foreach ((Object target, double _) in due)
            {
                Object.DestroyNow(target);
            }
        }

        // Every overlapping pair of enabled colliders on active objects: with a trigger, OnTriggerEnter on the
        // first frame and OnTriggerStay after; otherwise, when one has a Rigidbody, OnCollisionEnter once.
        private static void RunPhysics()
        {
            var live = new List<(Collider Collider, Vector3 Centre, Vector3 Half, float Radius, bool Body)>();
            foreach (Collider collider in Collider.All)
            {
                GameObject go = collider.gameObject;
                if (!collider.destroyed && collider.enabled && go != null && !go.IsAsset && !go.destroyed && go.activeInHierarchy)
                {
                    collider.GetShape(out Vector3 centre, out Vector3 half, out float radius);
                    live.Add((collider, centre, half, radius, collider.HasRigidbody()));
                }
            }
            var touching = new HashSet<long>();
            var messages = new List<(Collider A, Collider B, string Message)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    var a = live[i];
                    var b = live[j];
                    // Unity sends trigger messages only when one of the pair has a Rigidbody or is
                    // a CharacterController; this stub sends them for any overlapping pair that
                    // includes a trigger.
                    bool trigger = a.Collider.isTrigger || b.Collider.isTrigger;
                    if (ReferenceEquals(a.Collider.gameObject, b.Collider.gameObject) || (!trigger && !a.Body && !b.Body))
                    {
                        continue;
                    }
                    if (!Overlap(a.Centre, a.Half, a.Radius, b.Centre, b.Half, b.Radius))
                    {
                        continue;
                    }
                    long key = ((long)Math.Min(a.Collider.id, b.Collider.id) << 32) | (uint)Math.Max(a.Collider.id, b.Collider.id);
                    touching.Add(key);
                    bool first = !contacts.Contains(key);
                    if (trigger)
                    {
                        messages.Add((a.Collider, b.Collider, first ? "OnTriggerEnter" : "OnTriggerStay"));
                    }
                    else if (first)
                    {
                        messages.Add((a.Collider, b.Collider, "OnCollisionEnter"));
                    }
                }
            }
            // A pair that stops overlapping just drops out of contacts, so no OnTriggerExit,
            // OnCollisionStay or OnCollisionExit is ever sent, unlike Unity.
            contacts = touching;
            foreach ((Collider a, Collider b, string message) in messages)
            {
                bool collision = message == "OnCollisionEnter";
                Send(a.gameObject, message, collision ? new Collision(b) : (object)b);
                Send(b.gameObject, message, collision ? new Collision(a) : (object)a);
            }
        }

        private static void Send(GameObject target, string message, object arg)
        {
            foreach (Component component in target.components.ToArray())
            {
                // Only enabled scripts get the messages here; Unity also sends trigger and
                // collision messages to disabled scripts.
                if (component is MonoBehaviour b && b.enabledState && !b.destroyed)
                {
                    Lifecycle.Call(b, message, arg);
                }
            }
        }

        // A negative radius marks a box (centre and half extents); otherwise a sphere.
        private static bool Overlap(Vector3 ca, Vector3 ha, float ra, Vector3 cb, Vector3 hb, float rb)
        {
            if (ra >= 0f && rb >= 0f)
            {
                return (ca - cb).sqrMagnitude <= (ra + rb) * (ra + rb);
            }
            if (ra < 0f && rb < 0f)
            {
                return Math.Abs(ca.x - cb.x) <= ha.x + hb.x && Math.Abs(ca.y - cb.y) <= ha.y + hb.y && Math.Abs(ca.z - cb.z) <= ha.z + hb.z;
            }
            if (ra < 0f)
            {
                return Overlap(cb, hb, rb, ca, ha, ra);
            }
            Vector3 closest = new Vector3(Mathf.Clamp(ca.x, cb.x - hb.x, cb.x + hb.x),
                Mathf.Clamp(ca.y, cb.y - hb.y, cb.y + hb.y), Mathf.Clamp(ca.z, cb.z - hb.z, cb.z + hb.z));
            return (closest - ca).sqrMagnitude <= ra * ra;
        }
    }

    public static class Time
    {
        private static double unscaledNow;

        public static float deltaTime { get; private set; }

        public static float unscaledTime { get; private set; }

        // Unscaled time stepped so far (the stand-in has no wall clock).
        public static float realtimeSinceStartup => unscaledTime;

        public static int frameCount { get; private set; }

        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            // No upper bound is applied to the step; Unity caps Time.deltaTime at
            // Time.maximumDeltaTime.
            deltaTime = dt * timeScale;
            Engine.Now += deltaTime;
            unscaledNow += dt;
            unscaledTime = (float)unscaledNow;
            frameCount++;
        }
    }

    // Everything goes to stderr.
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(Text(message));
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + Text(message));
        }

        private static string Text(object message) => message?.ToString() ?? "Null";
    }
}
