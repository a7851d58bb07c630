// Stand-in for Unity UI (UnityEngine.UI), UnityEngine.Events, UnityEngine.EventSystems and
// UnityEngine.SceneManagement, with only the members that the app calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic { }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    // Setting value calls onValueChanged when it changes; no clamping.
    public class Slider : MonoBehaviour
    {
        [Serializable]
        public class SliderEvent : Events.UnityEvent<float> { }

        [SerializeField]
        float value_;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get => value_;
            set
            {
                if (value_ != value)
                {
                    value_ = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        /// <summary>
        /// This is a plain field, so setting it moves nothing, while Unity's property scrolls the
        /// content.
        /// </summary>
        public float horizontalNormalizedPosition;
    }

    public class CanvasScaler : MonoBehaviour { }

    public class InputField : MonoBehaviour { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [SerializeField]
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        /// <summary>
        /// Only listeners added in code are called, while Unity's UnityEvent also calls persistent
        /// listeners set in the editor.
        /// </summary>
        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToArray())
            {
                listener();
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0>
    {
        [SerializeField]
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in listeners.ToArray())
            {
                listener(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public int pixelDragThreshold = 10;

        // The scene's EventSystem.
        public static EventSystem current => (EventSystem)FindObjectOfType(typeof(EventSystem));
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        public Vector2 position { get; set; }
        public Camera pressEventCamera { get; set; }
    }

    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    // No other scene exists here: a load is recorded and logged.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            EngineHost.LoadedScenes.Add(sceneName);
            Debug.Log("LoadScene " + sceneName);
        }
    }
}
