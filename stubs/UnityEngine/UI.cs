// Stand-in for Unity (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems and the engine's own
// components): plain holders of the values the game sets and reads; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract partial class UnityEventBase { }

    [Serializable]
    public partial class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }

    [Serializable]
    public partial class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components; the stand-in makes them up on blank objects like the engine's own components.</summary>
    public abstract partial class UIBehaviour : MonoBehaviour { }
    public partial class BaseEventData { }
}

namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic;
        /// <summary>
        /// Returns any Camera found, tagged or not; Unity's Camera.main returns the first enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();
    }

    public partial class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public partial class AudioSource : Behaviour
    {
        /// <summary>
        /// A blank clip by default here, where Unity's AudioSource starts with no clip.
        /// </summary>
        public AudioClip clip = new AudioClip();
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }
        void OnEnable() { if (playOnAwake) Play(); }
        /// <summary>
        /// isPlaying stays true until Stop; in Unity it turns false once a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public partial class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1f;
    }
}

namespace UnityEngine.UI
{
    public abstract partial class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public abstract partial class MaskableGraphic : Graphic { }

    public partial class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        /// <summary>
        /// A fixed 1.2 × fontSize per line, so 14 with two lines gives 33.6; Unity measures the
        /// laid-out text with the font.
        /// </summary>
        public float preferredHeight => fontSize * 1.2f * (1 + text.Split('\n').Length - 1);
    }

    public partial class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public partial class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public abstract partial class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public partial class Button : Selectable
    {
        public partial class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public virtual void OnSubmit(BaseEventData eventData) { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
    }

    public partial class Slider : Selectable
    {
        public partial class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue, maxValue = 1f;
        public bool wholeNumbers;
        float current;
        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (current == v) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public partial class Scrollbar : Selectable
    {
        public float value;
    }

    public partial class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric }
        public partial class OnChangeEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public ContentType contentType;
        public Graphic placeholder;
        public bool isFocused;
        string current = "";
        public string text
        {
            get => current;
            set
            {
                string v = value ?? "";
                if (current == v) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
        public void ActivateInputField() => isFocused = true;
        public void DeactivateInputField() => isFocused = false;
        public override void OnSelect(BaseEventData eventData) => ActivateInputField();
        public override void OnDeselect(BaseEventData eventData) => DeactivateInputField();
    }

    public partial class Dropdown : Selectable
    {
        public partial class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged = new DropdownEvent();
        public Text captionText;
        int current;
        public int value
        {
            get => current;
            set
            {
                // No clamp to the option range and no caption refresh, both of which Unity's
                // Dropdown does when value is set.
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public partial class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight;
    }
}
