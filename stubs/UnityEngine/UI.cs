// Stand-in for Unity's uGUI (Unity is not on these machines): the controls that the scripts and the
// scenes use, with a tap simulated by Click.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> call) => listeners.Add(call);
        public void Invoke(T arg) => listeners.ToList().ForEach(l => l(arg));
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text = "";
        public override string ToString() => $"Text \"{text}\"";
    }

    public class Image : Behaviour
    {
        public Sprite sprite, overrideSprite;
        public override string ToString() => $"Image sprite={sprite} overrideSprite={overrideSprite}";
    }

    public class Button : Behaviour
    {
        public UnityEvent<Button> onClick = new UnityEvent<Button>();
        public void Click() { if (enabled && gameObject.activeInHierarchy) onClick.Invoke(this); }
    }

    public class ToggleGroup : Component { }

    public class Toggle : Behaviour
    {
        bool on = true;
        public ToggleGroup group;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (on && group)
                    foreach (var t in Loop.Components.OfType<Toggle>()) if (t != this && t.group == group) t.isOn = false;
                onValueChanged.Invoke(on);
            }
        }

        /// <summary>A tap flips the toggle; in a group, tapping the one that is on leaves it on.</summary>
        public void Click() { if (enabled && gameObject.activeInHierarchy && !(on && group)) isOn = !on; }
        public override string ToString() => "Toggle isOn=" + on;
    }

    public class Slider : Behaviour
    {
        float v;
        public float maxValue = 1;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => v;
            set
            {
                // The lower bound is always 0 because there is no minValue here, unlike Unity's
                // Slider, which clamps to minValue and rounds when wholeNumbers is set.
                value = Mathf.Clamp(value, 0, maxValue);
                if (v == value) return;
                v = value;
                onValueChanged.Invoke(v);
            }
        }

        public override string ToString() => $"Slider value={v} maxValue={maxValue}";
    }
}
