// Stand-in for the Unity engine: UI Toolkit elements, built from a plain UXML view. Nothing is
// drawn; the host reads what is visible.
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace UnityEngine.UIElements
{
    public class VisualElement
    {
        public string name;
        public bool visible = true;
        public readonly List<VisualElement> children = new List<VisualElement>();

        /// <summary>The first element of type T with this name, here or below.</summary>
        public T Q<T>(string name) where T : VisualElement
        {
            if (this is T found && this.name == name)
            {
                return found;
            }
            foreach (var child in children)
            {
                var below = child.Q<T>(name);
                if (below != null)
                {
                    return below;
                }
            }
            return null;
        }
    }

    public class Button : VisualElement
    {
        public string text;
        public Action clicked;
    }

    public class Label : VisualElement
    {
        public string text;
    }

    public class Slider : VisualElement
    {
        public float lowValue;
        public float highValue = 1;
        float current;

        /// <summary>Kept between lowValue and highValue.</summary>
        public float value
        {
            get => current;
            set => current = Math.Clamp(value, lowValue, highValue);
        }
    }

    public class Toggle : VisualElement
    {
        public bool value;
    }

    public class UIDocument : Component
    {
        /// <summary>Path of the UXML view the document shows.</summary>
        public string visualTreeAsset;
        VisualElement root;

        /// <summary>
        /// Unlike Unity, where visualTreeAsset is an asset object, in this stub it is a file path
        /// that is parsed on first access and then cached; a missing file makes XElement.Load
        /// throw.
        /// </summary>
        public VisualElement rootVisualElement => root ??= Build(XElement.Load(visualTreeAsset));

        static VisualElement Build(XElement xml)
        {
            VisualElement element;
            switch (xml.Name.LocalName)
            {
                case "Button":
                    element = new Button { text = (string)xml.Attribute("text") };
                    break;
                case "Label":
                    element = new Label { text = (string)xml.Attribute("text") };
                    break;
                case "Slider":
                    element = new Slider { lowValue = (float?)xml.Attribute("low-value") ?? 0, highValue = (float?)xml.Attribute("high-value") ?? 1, value = (float?)xml.Attribute("value") ?? 0 };
                    break;
                case "Toggle":
                    element = new Toggle { value = (bool?)xml.Attribute("value") ?? false };
                    break;
                default:
                    element = new VisualElement();
                    break;
            }
            element.name = (string)xml.Attribute("name");
            // An element is hidden only if its inline style contains exactly "visibility: hidden";
            // other spacing leaves it visible.
            element.visible = !((string)xml.Attribute("style") ?? "").Contains("visibility: hidden");
            foreach (var child in xml.Elements())
            {
                element.children.Add(Build(child));
            }
            return element;
        }
    }
}
