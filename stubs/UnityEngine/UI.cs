// Stand-in for Unity's UI package (UnityEngine.UI): the widgets' values, and the events they fire when a value changes.
using UnityEngine.Events;

namespace UnityEngine.UI {
    public class Graphic : Behaviour {
        public Color color { get; set; } = Color.white;
        public Material material { get; set; }
    }

    public class Image : Graphic {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }

    public class Text : Graphic {
        public string text { get; set; } = "";
    }

    public class Selectable : Behaviour {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable {
        public class ButtonClickedEvent : UnityEvent {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable {
        /// <summary>
        /// Setting isOn raises no event in this stub, while Unity's Toggle invokes its
        /// onValueChanged when the value changes.
        /// </summary>
        public bool isOn { get; set; }
    }

    public class Slider : Selectable {
        public class SliderEvent : UnityEvent<float> {
        }

        float min, max = 1, current;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public RectTransform fillRect { get; set; }
        /// <summary>
        /// Turning wholeNumbers on does not re-round the current value here, unlike Unity, which
        /// re-sets it; a new value also leaves fillRect untouched, while Unity resizes it.
        /// </summary>
        public bool wholeNumbers { get; set; }

        public float minValue {
            get => min;
            set {
                min = value;
                Set(current);
            }
        }

        public float maxValue {
            get => max;
            set {
                max = value;
                Set(current);
            }
        }

        public float value {
            get => current;
            set => Set(value);
        }

        void Set(float input) {
            input = Mathf.Clamp(input, min, max);
            if (wholeNumbers) {
                input = (float)System.Math.Round(input);
            }
            if (input != current) {
                current = input;
                onValueChanged.Invoke(input);
            }
        }
    }

    public class InputField : Selectable {
        public class OnChangeEvent : UnityEvent<string> {
        }

        string content = "";

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        public string text {
            get => content;
            set {
                if (content != value) {
                    content = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public abstract class LayoutGroup : Behaviour {
    }

    public class HorizontalLayoutGroup : LayoutGroup {
        public float spacing { get; set; }
    }

    public class ScrollRect : Behaviour {
    }
}
