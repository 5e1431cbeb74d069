// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events): graphics, texts, images, buttons and
// canvases keep the state that the game sets; a button's click is raised by the host program.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        [SerializeField]
        private List<UnityAction> persistent = new List<UnityAction>();
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        /// <summary>
        /// A listener set as in the scene file: Instantiate carries it over to the copy.
        /// </summary>
        public void AddPersistentListener(UnityAction call) => persistent.Add(call);

        public void AddListener(UnityAction call) => listeners.Add(call);

        /// <summary>
        /// As in Unity, only the listeners added from code are removed.
        /// </summary>
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in persistent.Concat(listeners).ToList())
            {
                call();
            }
        }

        /// <summary>
        /// The copy made by Instantiate: persistent listeners bound to a copied object are bound to its copy.
        /// </summary>
        internal UnityEvent CloneFor(Dictionary<Object, Object> map)
        {
            var copy = new UnityEvent();
            foreach (UnityAction call in persistent)
            {
                copy.persistent.Add(call.Target is Object target && map.TryGetValue(target, out Object mapped)
                    ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), mapped, call.Method)
                    : call);
            }
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text = "";
        public TextAnchor alignment;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
        public bool interactable = true;
        public Graphic targetGraphic;
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public float scaleFactor = 1;
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam.WorldToScreenPoint(worldPoint);
    }
}
