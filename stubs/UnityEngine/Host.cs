// The host's part of the Unity stand-in: what the Unity player does around the game's scripts.
// It runs frames, holds the mouse, sends collisions and app messages, loads scenes and starts
// each run from a clean state. Tests and the example drive the game through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Firebase.Database;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        const float Step = 1 / 60f;

        /// <summary>
        /// What builds each scene's objects when SceneManager loads it, by scene name.
        /// </summary>
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        internal static List<GameObject> world = new List<GameObject>();
        internal static List<Object> destroying = new List<Object>();
        internal static List<Routine> routines = new List<Routine>();
        internal static Scene scene;
        internal static string loading;
        static Dictionary<string, int> buildIndex = new Dictionary<string, int>();

        internal class Routine
        {
            internal MonoBehaviour owner;
            internal string name;
            internal IEnumerator steps;

            internal Routine(MonoBehaviour owner, string name, IEnumerator steps)
            {
                this.owner = owner;
                this.name = name;
                this.steps = steps;
            }
        }

        /// <summary>
        /// A new run of the player, in the named scene: no objects, no prefs, time at zero, online,
        /// a new persistentDataPath, empty online databases and ad plugin.
        /// </summary>
        public static void Reset(string sceneName = "Main")
        {
            foreach (GameObject go in world.ToArray()) {
                go.Kill();
            }
            destroying.Clear();
            routines.Clear();
            scenes.Clear();
            buildIndex.Clear();
            loading = null;
            scene = SceneNamed(sceneName);
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1;
            Time.time = Time.unscaledTime = 0;
            Time.frameCount = 0;
            Input.held = Input.wasHeld = false;
            Screen.width = 1080;
            Screen.height = 1920;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.persistentDataPath = Directory.CreateTempSubdirectory("player").FullName;
            FirebaseDatabase.Reset();
            RewardBasedVideoAd.Reset();
        }

        /// <summary>
        /// A template for Instantiate: not in the scene, so never updated or found.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            world.Remove(go);
            return go;
        }

        /// <summary>
        /// One frame: Start for new behaviours, Update, coroutines, OnGUI, then scene load and
        /// Destroy at the frame's end.
        /// </summary>
        public static void Frame(float step = Step)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = step;
            Time.unscaledTime += step;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> all = Behaviours();
            foreach (MonoBehaviour b in all) {
                if (Runs(b) && !b.started) {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in all) {
                if (Runs(b)) {
                    Send(b, "Update");
                }
            }
            foreach (Routine r in routines.ToArray()) {
                if (routines.Contains(r) && Runs(r.owner) && !r.steps.MoveNext()) {
                    routines.Remove(r);
                }
            }
            GUI.drawn.Clear();
            foreach (MonoBehaviour b in all) {
                if (Runs(b)) {
                    Send(b, "OnGUI");
                }
            }
            Input.wasHeld = Input.held;
            if (loading != null) {
                Load();
            }
            foreach (Object o in destroying.ToArray()) {
                o.Kill();
            }
            destroying.Clear();
            routines.RemoveAll(r => r.owner.destroyed);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Step); i > 0; i--) {
                Frame();
            }
        }

        /// <summary>
        /// Holds the mouse (a finger) down at a screen point.
        /// </summary>
        public static void Press(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y);
            Input.held = true;
        }

        public static void Release()
        {
            Input.held = false;
        }

        public static void Collide(GameObject a, GameObject b)
        {
            Touch(a, b, "OnCollisionEnter2D");
        }

        public static void Separate(GameObject a, GameObject b)
        {
            Touch(a, b, "OnCollisionExit2D");
        }

        /// <summary>
        /// The app goes to the background (true) or comes back (false).
        /// </summary>
        public static void Pause(bool paused)
        {
            SendAll("OnApplicationPause", paused);
        }

        public static void Quit()
        {
            SendAll("OnApplicationQuit");
        }

        internal static Scene SceneNamed(string name)
        {
            if (!buildIndex.ContainsKey(name)) {
                buildIndex[name] = buildIndex.Count;
            }
            return new Scene { name = name, buildIndex = buildIndex[name] };
        }

        /// <summary>
        /// Calls a message (a method of any access) by name, if the behaviour has it.
        /// </summary>
        internal static object Send(Component target, string message, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try {
                return m == null ? null : m.Invoke(target, args);
            } catch (TargetInvocationException e) {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        static void SendAll(string message, params object[] args)
        {
            foreach (MonoBehaviour b in Behaviours()) {
                Send(b, message, args);
            }
        }

        static void Touch(GameObject a, GameObject b, string message)
        {
            foreach (MonoBehaviour c in a.GetComponents<MonoBehaviour>()) {
                Send(c, message, new Collision2D { gameObject = b });
            }
            foreach (MonoBehaviour c in b.GetComponents<MonoBehaviour>()) {
                Send(c, message, new Collision2D { gameObject = a });
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return world.SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
        }

        static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        static void Load()
        {
            string name = loading;
            loading = null;
            foreach (GameObject go in world.ToArray()) {
                Transform root = go.transform;
                while (root.parent != null) {
                    root = root.parent;
                }
                if (!root.gameObject.kept) {
                    go.Kill();
                }
            }
            scene = SceneNamed(name);
            SendAll("OnLevelWasLoaded", scene.buildIndex);
            if (scenes.ContainsKey(name)) {
                scenes[name]();
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
        public static float unscaledDeltaTime;
        public static float time;
        public static int frameCount;
        internal static float unscaledTime;
    }

    public static class Input
    {
        internal static bool held, wasHeld;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button)
        {
            return held && !wasHeld;
        }

        public static bool GetMouseButton(int button)
        {
            return held;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return !held && wasHeld;
        }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }
}
