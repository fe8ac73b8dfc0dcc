// Stands in for Unity's engine API (not Unity's code): the frame loop, messages, coroutines, time,
// input, cursor, scene loading and JSON, written from what the game's scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
    /// <summary>The player loop: the host calls Frame once per frame, each frame one fixed step long.</summary>
    public static class Engine {
        public const float step = 0.02f;
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static double fixedAccumulator;

        class Routine {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double until;
            public int frame;
        }

        static List<MonoBehaviour> Behaviours() =>
            GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();

        /// <summary>
        /// Each call advances the clock a fixed 0.02 s times timeScale and, at timeScale 1, runs
        /// exactly one fixed step, unlike Unity, where frame time is measured and varies.
        /// </summary>
        public static void Frame() {
            Time.frameCount++;
            Time.deltaTime = step * Time.timeScale;
            Time.now += Time.deltaTime;
            List<MonoBehaviour> all = Behaviours();
            // Awake and Start of an object made during a frame wait for the next Frame here,
            // unlike Unity, which runs Awake as the object is created.
            foreach (MonoBehaviour b in all.Where(b => !b.awoken)) { b.awoken = true; Call(b, "Awake"); }
            foreach (MonoBehaviour b in all.Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
            for (fixedAccumulator += Time.deltaTime; fixedAccumulator > step - 1e-6; fixedAccumulator -= step) {
                float frameDelta = Time.deltaTime;
                Time.deltaTime = step;
                foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) Call(b, "FixedUpdate");
                Physics2D.Step();
                Time.deltaTime = frameDelta;
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) Call(b, "Update");
            foreach (Routine r in routines.ToList()) {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.until < 0 ? r.frame < Time.frameCount : Time.now >= r.until - 1e-4) Resume(r);
            }
            Input.EndFrame();
            foreach (GameObject g in destroyQueue) g.Kill();
            destroyQueue.Clear();
            SceneManagement.SceneManager.EndFrame();
        }

        /// <summary>Calls a message by name, private ones too; an exception is written out and the frame goes on.</summary>
        internal static void Call(MonoBehaviour b, string name, object arg = null) {
            if (!methods.TryGetValue((b.GetType(), name), out MethodInfo m)) {
                for (Type t = b.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name);
                methods[(b.GetType(), name)] = m;
            }
            try {
                m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            } catch (TargetInvocationException e) {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Resume(r);
        }

        static void Resume(Routine r) {
            bool more;
            try {
                more = r.body.MoveNext();
            } catch (Exception e) {
                Console.Error.WriteLine(e);
                more = false;
            }
            if (!more) {
                routines.Remove(r);
                return;
            }
            r.until = r.body.Current is WaitForSeconds w ? Time.now + w.seconds : -1;
            r.frame = Time.frameCount;
        }

        internal static void Clear() => routines.Clear();
    }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time {
        internal static double now;
        internal static int frameCount;
        public static float timeScale = 1;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime => Engine.step;
    }

    public enum KeyCode { A, D, E, F, Q, S, W, Space, LeftShift, LeftControl, LeftAlt, Escape, LeftArrow, RightArrow, Mouse0 }

    public static class Input {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();

        /// <summary>Set by the host: the keys and mouse buttons held from the next frame on.</summary>
        public static void Hold(params KeyCode[] keys) => held = new HashSet<KeyCode>(keys);
        internal static void EndFrame() => last = new HashSet<KeyCode>(held);

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
        /// <summary>
        /// Button 1 or 2 maps past Mouse0 to no defined key, so it never reports down here, unlike
        /// Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        public static float GetAxisRaw(string axisName) {
            // Only Horizontal is read, from A/D and the arrows; Vertical gives 0 here, unlike
            // Unity, whose default Vertical axis reads W/S and the up and down arrows.
            if (axisName != "Horizontal") return 0;
            return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0);
        }
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Application {
        public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    public static class JsonUtility {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, IgnoreReadOnlyProperties = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public int buildIndex;
    }

    public static class SceneManager {
        static readonly Dictionary<int, Action> builds = new Dictionary<int, Action>();
        static int active = -1;
        static int? pending;

        /// <summary>Set by the host: the code that builds the scene of that build index.</summary>
        public static void Register(int buildIndex, Action build) => builds[buildIndex] = build;

        /// <summary>Replaces every object with the scene at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        internal static void EndFrame() {
            if (pending == null) return;
            foreach (GameObject g in GameObject.scene.ToList()) g.Kill();
            Engine.Clear();
            active = pending.Value;
            pending = null;
            builds[active]();
        }
    }
}
