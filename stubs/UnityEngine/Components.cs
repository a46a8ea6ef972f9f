// Stand-in for Unity's built-in components and assets: Animator, AudioSource, ParticleSystem, renderers, Material,
// Sprite, Camera, Canvas, Rigidbody, colliders, CharacterController, plus Handheld and LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Holds integer parameters; stand-in clip events call a script method while a parameter holds a value.
    public class Animator : Behaviour
    {
        private sealed class ClipEvent
        {
            public string Parameter;
            public int Value;
            public string Method;
            public float Every;
        }

        internal static readonly List<Animator> All = new List<Animator>();

        private List<ClipEvent> events = new List<ClipEvent>();
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        private readonly Dictionary<ClipEvent, float> timers = new Dictionary<ClipEvent, float>();

        public void SetInteger(string name, int value)
        {
            if (GetInteger(name) == value)
            {
                return;
            }
            integers[name] = value;
            foreach (ClipEvent clipEvent in events)
            {
                if (clipEvent.Parameter == name)
                {
                    timers.Remove(clipEvent);
                }
            }
        }

        public int GetInteger(string name) => integers.TryGetValue(name, out int value) ? value : 0;

        // Stand-in for a clip's animation event: while parameter holds value, every `every` seconds of scaled
        // time the object gets SendMessage(method). The count starts again when the parameter changes.
        public void AddEvent(string parameter, int value, string method, float every)
        {
            events.Add(new ClipEvent { Parameter = parameter, Value = value, Method = method, Every = every });
        }

        internal static void RunEvents()
        {
            foreach (Animator animator in All.ToArray())
            {
                GameObject go = animator.gameObject;
                if (animator.destroyed || !animator.enabledField || go == null || go.IsAsset || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (ClipEvent clipEvent in animator.events.ToArray())
                {
                    if (animator.GetInteger(clipEvent.Parameter) != clipEvent.Value)
                    {
                        continue;
                    }
                    animator.timers.TryGetValue(clipEvent, out float elapsed);
                    elapsed += Time.deltaTime;
                    bool fire = elapsed >= clipEvent.Every;
                    animator.timers[clipEvent] = fire ? elapsed - clipEvent.Every : elapsed;
                    if (fire && Time.deltaTime > 0f && go.activeInHierarchy && !go.destroyed)
                    {
                        go.SendMessage(clipEvent.Method);
                    }
                }
            }
        }
    }

    public class AudioSource : Behaviour
    {
        // Stand-in for the sound: a log line with the object's name.
        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source (" + name + ")");
                return;
            }
            Debug.Log("sound: " + gameObject.name);
        }

        // A sound is only its log line, so nothing goes on playing to be stopped.
        public void Stop()
        {
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("vibrate");
        }
    }

    public enum ParticleSystemStopAction
    {
        None,
        Disable,
        Destroy,
        Callback
    }

    public class ParticleSystem : Component
    {
        [NonSerialized]
        private bool playing;
        private ParticleSystemStopAction stopAction;

        // A copy that writes through to its particle system, as Unity's modules do.
        public MainModule main => new MainModule(this);

        public void Play()
        {
            playing = true;
        }

        // Ends the effect and applies the stop action.
        public void Stop()
        {
            if (!playing)
            {
                return;
            }
            playing = false;
            if (stopAction == ParticleSystemStopAction.Disable)
            {
                gameObject.SetActive(false);
            }
            else if (stopAction == ParticleSystemStopAction.Destroy)
            {
                Object.Destroy(gameObject);
            }
            else if (stopAction == ParticleSystemStopAction.Callback)
            {
                gameObject.SendMessage("OnParticleSystemStopped");
            }
        }

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public ParticleSystemStopAction stopAction
            {
                get => system.stopAction;
                set => system.stopAction = value;
            }
        }
    }

    public class Renderer : Component
    {
        private Material[] materialArray = new Material[0];

        public bool enabled { get; set; } = true;

        // Reading or writing the array copies it, as in Unity.
        public Material[] materials
        {
            get => (Material[])materialArray.Clone();
            set => materialArray = value == null ? new Material[0] : (Material[])value.Clone();
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    // Keeps the values set on it; nothing draws them.
    public class Material : Object
    {
        private readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        internal Material(string name)
        {
            this.name = name;
        }

        public Color color { get; set; } = Color.white;

        public void SetVector(string name, Vector4 value)
        {
            vectors[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }
    }

    // A blank placeholder image.
    public sealed class Sprite : Object
    {
        internal Sprite(string name)
        {
            this.name = name;
        }
    }

    public class Camera : Behaviour
    {
        // One cull distance per layer; 0 keeps the far clip plane.
        public float[] layerCullDistances { get; set; } = new float[32];

        // The first enabled camera on an active scene object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.All)
                {
                    if (!go.destroyed && !go.IsAsset && go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera camera = go.GetComponent<Camera>();
                        if (camera != null && camera.enabled)
                        {
                            return camera;
                        }
                    }
                }
                return null;
            }
        }
    }

    public class Canvas : Behaviour
    {
    }

    // No gravity and no forces: its presence lets a non-trigger pair report OnCollisionEnter.
    public class Rigidbody : Component
    {
    }

    public class Collider : Component
    {
        internal static readonly List<Collider> All = new List<Collider>();

        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        // World centre; a sphere's radius, or a negative radius and a box's half extents.
        internal virtual void GetShape(out Vector3 centre, out Vector3 half, out float radius)
        {
            centre = transform.position;
            half = Vector3.zero;
            radius = 0f;
        }

        internal bool HasRigidbody()
        {
            for (Transform t = transform; t != null; t = t.parentField)
            {
                if (t.gameObject.GetComponent<Rigidbody>() != null)
                {
                    return true;
                }
            }
            return false;
        }

        internal float SphereRadius(float radius)
        {
            Vector3 scale = transform.lossyScale;
            return radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }

        public float radius { get; set; } = 0.5f;

        internal override void GetShape(out Vector3 centre, out Vector3 half, out float radius)
        {
            centre = transform.ToWorld(center);
            half = Vector3.zero;
            radius = SphereRadius(this.radius);
        }
    }

    // Axis-aligned: the object's rotation is ignored.
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = Vector3.one;

        internal override void GetShape(out Vector3 centre, out Vector3 half, out float radius)
        {
            Vector3 scale = transform.lossyScale;
            centre = transform.ToWorld(center);
            half = new Vector3(size.x * 0.5f * Math.Abs(scale.x), size.y * 0.5f * Math.Abs(scale.y), size.z * 0.5f * Math.Abs(scale.z));
            radius = -1f;
        }
    }

    // Collides as a sphere of its radius around its center; moves without being stopped, but a move
    // downwards stops on the top of a solid box under it (the ground).
    public class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2f;

        public Vector3 center { get; set; }

        internal override void GetShape(out Vector3 centre, out Vector3 half, out float radius)
        {
            centre = transform.ToWorld(center);
            half = Vector3.zero;
            radius = SphereRadius(this.radius);
        }

        public void Move(Vector3 motion)
        {
            if (enabled && gameObject.activeInHierarchy)
            {
                float bottom = transform.position.y + center.y - radius;
                transform.position += motion;
                if (motion.y < 0f)
                {
                    Vector3 p = transform.position;
                    foreach (Collider other in All)
                    {
                        if (other is BoxCollider && !other.isTrigger && other.enabled && other.gameObject.activeInHierarchy)
                        {
                            other.GetShape(out Vector3 c, out Vector3 half, out float unused);
                            float top = c.y + half.y;
                            if (Math.Abs(p.x - c.x) <= half.x && Math.Abs(p.z - c.z) <= half.z && bottom >= top && p.y + center.y - radius < top)
                            {
                                transform.position = new Vector3(p.x, top - center.y + radius, p.z);
                            }
                        }
                    }
                }
            }
        }

        // speed in units a second, along the ground (y is ignored).
        public bool SimpleMove(Vector3 speed)
        {
            Move(new Vector3(speed.x, 0f, speed.z) * Time.deltaTime);
            return true;
        }
    }

    public class Collision
    {
        internal Collision(Collider other)
        {
            collider = other;
        }

        public Collider collider { get; }

        public GameObject gameObject => collider.gameObject;

        public Transform transform => collider.transform;
    }

    public struct LayerMask
    {
        private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI",
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null };

        // -1 for a name no layer has.
        public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(names, layerName);

        // Stand-in for the project's layer settings.
        public static void SetLayerName(int layer, string name)
        {
            names[layer] = name;
        }
    }
}
