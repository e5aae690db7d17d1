// Stand-in for the Unity engine's player loop and scene loading, with what a host program needs to
// run frames, hold keys and read what the game printed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static bool building, inFrame;
        internal static int frame;

        public static bool QuitCalled { get; set; }
        public static IEnumerable<GameObject> Roots => objects.Where(o => o.transform.parent == null).ToList();
        public static IEnumerable<T> Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        internal static void Print(string line) => Console.WriteLine(line);
        internal static void LogException(Exception e) => Print($"error: {e.GetType().Name}: {e.Message}");

        public static void AddScene(string name, Action build) => scenes[name] = build;

        public static void Press(KeyCode key) {
            held.Add(key);
            pressed.Add(key);
        }

        public static void Release(KeyCode key) => held.Remove(key);

        // Replaces the scene at the end of the frame, or at once between frames.
        internal static void Load(string name) {
            if (!scenes.ContainsKey(name)) {
                Debug.LogError($"Scene '{name}' couldn't be loaded: it is not registered");
                return;
            }
            pendingScene = name;
            // Unity's SceneManager.LoadScene finishes in the next frame; here a call made between
            // frames builds and wakes the new scene before Load returns.
            if (!inFrame) SwapScene();
        }

        static void SwapScene() {
            string name = pendingScene;
            pendingScene = null;
            foreach (var gameObject in objects.ToArray()) Kill(gameObject);
            destroyQueue.Clear();
            coroutines.Clear();
            building = true;
            scenes[name]();
            building = false;
            foreach (var root in Roots) Wake(root);
        }

        // Awakes the behaviours of an active object and its children; a scene's wait until it is built.
        internal static void Wake(GameObject gameObject) {
            if (building) return;
            foreach (var behaviour in Subtree(gameObject).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList()) {
                if (behaviour.awoken || !behaviour.gameObject.activeInHierarchy) continue;
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
        }

        static IEnumerable<GameObject> Subtree(GameObject gameObject) =>
            new[] { gameObject }.Concat(gameObject.transform.Cast<Transform>().SelectMany(child => Subtree(child.gameObject)));

        public static void Frame(float seconds) {
            inFrame = true;
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            foreach (var behaviour in Active<MonoBehaviour>()) {
                if (Runs(behaviour) && behaviour.awoken && !behaviour.started) {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (var behaviour in Active<MonoBehaviour>()) if (Runs(behaviour) && behaviour.started) Call(behaviour, "Update");
            foreach (var coroutine in coroutines.ToList()) {
                if (!coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy) coroutines.Remove(coroutine);
                else if (!coroutine.stopped && coroutine.frame < frame) coroutine.Step();
            }
            foreach (var behaviour in Active<MonoBehaviour>()) if (Runs(behaviour) && behaviour.started) Call(behaviour, "LateUpdate");
            pressed.Clear();
            foreach (var obj in destroyQueue.ToList()) Kill(obj);
            destroyQueue.Clear();
            inFrame = false;
            if (pendingScene != null) SwapScene();
        }

        static bool Runs(MonoBehaviour behaviour) => behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        static void Kill(Object obj) {
            if (obj is GameObject gameObject) {
                foreach (Transform child in gameObject.transform) Kill(child.gameObject);
                gameObject.components.ForEach(component => component.destroyed = true);
                gameObject.transform.parent = null;
                objects.Remove(gameObject);
            }
            // Destroying a Component only flags it: it stays in its GameObject's list, so
            // GetComponent still returns it, whereas Unity removes it.
            obj.destroyed = true;
        }

        // A script's exception is logged and the frame goes on.
        static void Call(MonoBehaviour behaviour, string name) {
            var key = (behaviour.GetType(), name);
            if (!methods.TryGetValue(key, out var method)) {
                for (Type type = key.Item1; method == null && type != typeof(MonoBehaviour); type = type.BaseType) {
                    method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                }
                methods[key] = method;
            }
            try {
                method?.Invoke(behaviour, null);
            } catch (TargetInvocationException e) {
                LogException(e.InnerException);
            }
        }
    }
}
