// Stand-in for the Unity engine: the UI components that the scripts use.
namespace UnityEngine.UI {
    public class Image : Component {
        public Color color = Color.white;
    }

    public class Text : Component {
        public string text = "";
        public TextAnchor alignment;
    }

    public class Button : Component {
        public bool interactable = true;
    }

    public class Slider : Component {
        /// <summary>
        /// maxValue starts at 0 and value is never clamped in this stub, unlike Unity's Slider,
        /// which starts at 1 and clamps.
        /// </summary>
        public float maxValue, value;
    }

    public class GridLayoutGroup : Component {
        public Vector2 cellSize;
    }
}

namespace UnityEngine.Serialization {
    public class FormerlySerializedAsAttribute : System.Attribute { }
}
