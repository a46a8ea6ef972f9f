// Stand-in for Unity's UI and event types: UnityEngine.UI (Text, Image, Button), UnityEngine.Events,
// UnityEngine.EventSystems, ICanvasRaycastFilter, and the UnityEngine.SceneManagement namespace.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        private protected List<Delegate> listeners = new List<Delegate>();

        // A copy for an instantiated object: the same listeners in a list of its own.
        internal UnityEventBase Copy()
        {
            UnityEventBase copy = (UnityEventBase)MemberwiseClone();
            copy.listeners = new List<Delegate>(listeners);
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        // A listener that throws is logged and the others still run, as in Unity.
        public void Invoke()
        {
            foreach (Delegate listener in listeners.ToArray())
            {
                try
                {
                    ((UnityAction)listener)();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate listener in listeners.ToArray())
            {
                ((UnityAction<T0>)listener)(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : MonoBehaviour
    {
        private Material materialField;

        public Sprite sprite { get; set; }

        public float fillAmount { get; set; } = 1f;

        // Whether a touch can land on it (the host's raycast skips it when off).
        public bool raycastTarget { get; set; } = true;

        // A default material is made on first use.
        public Material material
        {
            get => materialField ?? (materialField = new Material("Default UI Material"));
            set => materialField = value;
        }
    }

    // The host clicks a button by calling onClick.Invoke(); interactable is for it to check.
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public bool interactable { get; set; } = true;

        // The Image on the same object.
        public Image image => GetComponent<Image>();
    }
}

namespace UnityEngine.SceneManagement
{
    // Placeholder: the scripts import this namespace but call nothing in it, and a namespace needs a type to exist.
    public static class SceneManager
    {
    }
}
