// Stand-in for the Unity engine: the loop that a host calls to run frames, and the animator.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        internal static readonly List<RectTransform> roots = new();
        internal static readonly HashSet<GameObject> destroyed = new();

        /// <summary>
        /// One frame of dt seconds: Awake, Start and Update on the scripts of active objects, then
        /// the animators and their events, then destroyed objects are taken out.
        /// </summary>
        public static void RunFrame(float dt) {
            Time.deltaTime = dt;
            var objects = Active(roots).ToList();
            Awake(objects);
            var scripts = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var script in scripts.Where(s => !s.started)) {
                script.started = true;
                Call(script, "Start");
            }
            foreach (var script in scripts.Where(s => s.gameObject.activeInHierarchy)) Call(script, "Update");
            foreach (var animator in Active(roots).SelectMany(o => o.components.OfType<Animator>()).ToList()) {
                animator.Advance(dt);
            }
            foreach (var rect in destroyed.Select(o => o.GetComponent<RectTransform>())) {
                (rect.parent?.children ?? roots).Remove(rect);
            }
            destroyed.Clear();
        }

        /// <summary>Empties the scene.</summary>
        public static void Clear() {
            roots.Clear();
            destroyed.Clear();
            Input.SetTouches();
        }

        internal static IEnumerable<GameObject> Active(IEnumerable<RectTransform> level) =>
            level.Where(r => r.gameObject.activeSelf)
                .SelectMany(r => Active(r.children).Prepend(r.gameObject));

        internal static void Awake(IEnumerable<GameObject> objects) {
            foreach (var script in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(s => !s.awoken).ToList()) {
                script.awoken = true;
                Call(script, "Awake");
            }
        }

        /// <summary>Calls a script's method by name, private or not, as the engine does.</summary>
        internal static void Call(Component script, string method) =>
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    /// <summary>Plays named clips. Each clip has a length and events: a time and a method name.</summary>
    public class Animator : Component {
        Dictionary<string, (float length, (float time, string method)[] events)> clips = new();
        internal string playing;
        internal float time;
        internal int plays;

        public void AddClip(string name, float length, params (float time, string method)[] events) =>
            clips[name] = (length, events);

        /// <summary>Starts the clip of that name in place of the one playing.</summary>
        public void SetTrigger(string name) {
            if (!clips.ContainsKey(name)) return;
            playing = name;
            time = 0;
            plays++;
        }

        internal void Advance(float dt) {
            if (playing == null) return;
            var (length, events) = clips[playing];
            var (from, play) = (time, plays);
            time += dt;
            foreach (var (at, method) in events.Where(e => e.time > from && e.time <= time)) {
                foreach (var script in gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Call(script, method);
                if (plays != play) return;
            }
            if (time >= length) playing = null;
        }
    }
}
