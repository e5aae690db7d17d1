// Stand-in for the Unity engine's value types, input, physics, audio, animation and UI: only the
// members the game's scripts call. Sounds, triggers and log lines are printed, one a line.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine {
    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        /// <summary>
        /// Any index other than 0 or 1 gives z in this stub, unlike Unity, which throws for an
        /// index outside 0 to 2.
        /// </summary>
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public static class Random {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Mathf {
        public static float Ceil(float f) => (float)Math.Ceiling(f);
    }

    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Debug {
        public static void Log(object message) => Engine.Print("log: " + message);
        public static void LogWarning(object message) => Engine.Print("warning: " + message);
        public static void LogError(object message) => Engine.Print("error: " + message);
    }

    public static class Application {
        public static void Quit() => Engine.QuitCalled = true;
    }

    public enum KeyCode { W, A, S, D, E, F, Escape }

    public static class Input {
        public static bool GetKey(KeyCode key) => Engine.held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Engine.pressed.Contains(key);
    }

    public class BoxCollider : Behaviour {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public struct RaycastHit {
        public Transform transform;
    }

    public static class Physics {
        // The nearest active box that the ray meets within maxDistance.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
            hitInfo = default;
            foreach (var box in Engine.Active<BoxCollider>()) {
                Vector3 center = box.transform.position;
                // near starts at 0, so a box around the origin counts as hit, unlike Unity, which
                // skips colliders that contain the origin; t is also measured in lengths of
                // direction, which Unity normalizes first.
                float near = 0, far = maxDistance;
                for (int i = 0; i < 3; i++) {
                    float low = center[i] - box.size[i] / 2, high = center[i] + box.size[i] / 2;
                    if (direction[i] == 0) {
                        if (origin[i] < low || origin[i] > high) far = -1;
                        continue;
                    }
                    float t1 = (low - origin[i]) / direction[i], t2 = (high - origin[i]) / direction[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far) {
                    maxDistance = near;
                    hitInfo.transform = box.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }

    public class Camera : Behaviour {
        /// <summary>
        /// Any active camera counts in this stub, unlike Unity, which returns only a camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Engine.Active<Camera>().FirstOrDefault();
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour {
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) =>
            Engine.Print($"sound: {clip.name} at volume {volume:0.###}");

        public void Play() {
            isPlaying = true;
            Engine.Print($"audio: {name} plays at volume {volume:0.###}");
        }

        public void Stop() {
            if (isPlaying) Engine.Print($"audio: {name} stops");
            isPlaying = false;
        }
    }

    public class Animator : Behaviour {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();

        public static int StringToHash(string name) {
            int hash = name.GetHashCode();
            names[hash] = name;
            return hash;
        }

        /// <summary>
        /// An id not made by StringToHash throws KeyNotFoundException in this stub, unlike Unity,
        /// which logs a warning; the trigger is only printed, not set.
        /// </summary>
        public void SetTrigger(int id) => Engine.Print($"animator: {name} {names[id]}");
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class CreateAssetMenu : Attribute { }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ToList().ForEach(call => call());
    }

    public class UnityEvent<T0> {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) => listeners.ToList().ForEach(call => call(arg0));
    }
}

namespace UnityEngine.UI {
    public class Image : Behaviour {
        public float fillAmount = 1f;
        public Sprite sprite;
    }

    public class Button : Behaviour {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Slider : Behaviour {
        float current;
        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        public float value {
            get => current;
            // The game's sliders run from 0 to 1.
            set {
                value = Math.Clamp(value, 0f, 1f);
                if (value == current) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);
    }
}

namespace TMPro {
    public class TextMeshProUGUI : UnityEngine.Behaviour {
        public string text;
    }
}
