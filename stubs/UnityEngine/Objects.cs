// Stand-in for the Unity engine: the scene's objects and components, Instantiate and Destroy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;

        /// <summary>
        /// Copies the whole hierarchy with its components' fields. A field that points inside the
        /// original is re-pointed at its copy. Awake runs at once when the copy is active.
        /// </summary>
        public static GameObject Instantiate(GameObject original) {
            var copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = original.CopyHierarchy(copies);
            copy.name = original.name + "(Clone)";
            foreach (var (from, to) in copies.Where(pair => pair.Key is Component)) {
                for (var type = from.GetType(); type != typeof(Component); type = type.BaseType) {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public |
                                                         BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        if (field.IsAssembly) continue; // the stand-in's own state
                        var value = field.GetValue(from);
                        field.SetValue(to, value != null && copies.TryGetValue(value, out var inside) ? inside : value);
                    }
                }
            }
            if (copy.activeInHierarchy) Engine.Awake(copy.SelfAndDescendants());
            return copy;
        }

        /// <summary>Takes the object out of the scene at the end of the frame.</summary>
        public static void Destroy(GameObject gameObject) => Engine.destroyed.Add(gameObject);
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) {
            this.name = name;
            // Every object here becomes a root whose first component is a RectTransform, whereas
            // Unity's new GameObject gets a plain Transform.
            Engine.roots.Add(AddComponent<RectTransform>());
        }

        RectTransform rectTransform => (RectTransform) components[0];
        public bool activeInHierarchy => activeSelf && (rectTransform.parent == null || rectTransform.parent.gameObject.activeInHierarchy);

        /// <summary>The first active object in the scene of that name.</summary>
        public static GameObject Find(string name) => Engine.Active(Engine.roots).FirstOrDefault(o => o.name == name);

        /// <summary>
        /// Only the flag changes here; Unity also runs Awake and OnEnable on activation.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// Unity runs Awake at once on an active object; here Awake waits for the next frame or for
        /// Instantiate.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// This stub searches inactive descendants too, while Unity skips them by default.
        /// </summary>
        public T GetComponentInChildren<T>() =>
            SelfAndDescendants().SelectMany(o => o.components.OfType<T>()).FirstOrDefault();

        internal IEnumerable<GameObject> SelfAndDescendants() =>
            rectTransform.children.SelectMany(child => child.gameObject.SelfAndDescendants()).Prepend(this);

        internal GameObject CopyHierarchy(Dictionary<object, object> copies) {
            var copy = new GameObject(name) { activeSelf = activeSelf };
            copies[this] = copy;
            copies[rectTransform] = copy.rectTransform;
            foreach (var component in components.Skip(1)) {
                var twin = (Component) Activator.CreateInstance(component.GetType());
                twin.gameObject = copy;
                copy.components.Add(twin);
                copies[component] = twin;
            }
            foreach (var child in rectTransform.children) child.gameObject.CopyHierarchy(copies).rectTransform.SetParent(copy.rectTransform);
            return copy;
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class MonoBehaviour : Component {
        internal bool awoken, started;
    }

    public class Camera : Component { }

    public class RectTransform : Component {
        public Vector2 offsetMin, offsetMax, sizeDelta;
        public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
        /// <summary>The object's rectangle on the screen.</summary>
        public Rect rect;
        internal RectTransform parent;
        internal List<RectTransform> children = new();

        public int childCount => children.Count;
        public RectTransform GetChild(int index) => children[index];

        public void SetParent(RectTransform newParent) {
            (parent?.children ?? Engine.roots).Remove(this);
            parent = newParent;
            (parent?.children ?? Engine.roots).Add(this);
        }

        /// <summary>Order among the parent's children: a later one draws on top.</summary>
        public void SetSiblingIndex(int index) {
            parent.children.Remove(this);
            parent.children.Insert(Math.Min(index, parent.children.Count), this);
        }
    }
}
