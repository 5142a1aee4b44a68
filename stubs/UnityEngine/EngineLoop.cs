// Stand-in for the Unity player loop: the scene, frames, invokes, end-of-frame destroys and scene loads.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// The player's handle on the engine: Step runs one frame, Reset drops everything (tests).
    /// </summary>
    public static class EngineLoop
    {
        class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float time;
            public float repeatRate;
        }

        class DestroyEntry
        {
            public Object target;
            public float time;
        }

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<DestroyEntry> destroys = new List<DestroyEntry>();
        static readonly List<Action> posted = new List<Action>();
        static readonly List<Func<bool>> tickers = new List<Func<bool>>();
        static readonly List<AsyncOperation> sceneLoads = new List<AsyncOperation>();
        static string pendingScene;
        internal static bool inEndOfFrame;

        /// <summary>
        /// The folder of the *.scene files; map scenes cs1 to cs7 share Game.scene.
        /// </summary>
        internal static string ScenesFolder;
        internal static bool QuitRequested;
        internal static event Action OnReset;
        internal static string activeScene = string.Empty;

        /// <summary>
        /// Runs one frame: queued service callbacks, Start, Update, coroutines, invokes, tweens,
        /// LateUpdate, end-of-frame coroutines, destroys, a pending scene load, then a quit.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.BeginFrame(deltaTime);
            RunPosted();
            RunStarts();
            // Step sends no FixedUpdate, OnGUI or physics messages, while Unity's player loop also
            // runs FixedUpdate on its fixed timestep before Update.
            CallAll("Update");
            Coroutines.Resume(false);
            RunInvokes();
            RunTickers();
            CallAll("LateUpdate");
            inEndOfFrame = true;
            Coroutines.Resume(true);
            inEndOfFrame = false;
            RunDestroys();
            RunSceneLoads();
            Input.EndFrame();
            if (QuitRequested)
            {
                Quit();
            }
        }

        /// <summary>
        /// As Unity quits at the end of the frame: every live object is disabled and destroyed.
        /// </summary>
        static void Quit()
        {
            foreach (GameObject root in roots.ToArray())
            {
                Lifecycle.DestroyNow(root);
            }
        }

        /// <summary>
        /// Drops every object and queued call without running their messages.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray())
            {
                MarkDestroyed(root);
            }
            roots.Clear();
            invokes.Clear();
            destroys.Clear();
            posted.Clear();
            tickers.Clear();
            sceneLoads.Clear();
            Coroutines.running.Clear();
            pendingScene = null;
            activeScene = string.Empty;
            QuitRequested = false;
            Time.ResetClock();
            Random.generator = new System.Random(0);
            Input.EndFrame();
            Resources.ClearCache();
            PlayerPrefs.Reload();
            if (OnReset != null)
            {
                OnReset();
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            go.destroyed = true;
        }

        internal static List<GameObject> Roots()
        {
            return new List<GameObject>(roots);
        }

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go))
            {
                roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        /// <summary>
        /// Runs action at the start of the next frame, as a network answer would arrive.
        /// </summary>
        internal static void Post(Action action)
        {
            posted.Add(action);
        }

        /// <summary>
        /// Calls tick once a frame until it returns false.
        /// </summary>
        internal static void AddTicker(Func<bool> tick)
        {
            tickers.Add(tick);
        }

        internal static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> result = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToArray())
            {
                Collect(root, result);
            }
            return result;
        }

        static void Collect(GameObject go, List<MonoBehaviour> result)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null)
                {
                    result.Add(b);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, result);
            }
        }

        static void RunPosted()
        {
            Action[] due = posted.ToArray();
            posted.Clear();
            foreach (Action action in due)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.awoken && !b.started && !b.destroyed && b.isActiveAndEnabled)
                {
                    b.started = true;
                    System.Collections.IEnumerator routine = Messages.Call(b, "Start") as System.Collections.IEnumerator;
                    if (routine != null)
                    {
                        Coroutines.Start(b, routine, null);
                    }
                }
            }
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && !b.destroyed && b.isActiveAndEnabled)
                {
                    Messages.Call(b, message);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeatRate)
        {
            invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + delay, repeatRate = repeatRate });
        }

        internal static void CancelInvokes(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(e => e.target == (object)target && (method == null || e.method == method));
        }

        /// <summary>
        /// Invokes follow game time, so they wait while timeScale is 0; only destroying or
        /// CancelInvoke stops them.
        /// </summary>
        static void RunInvokes()
        {
            foreach (InvokeEntry entry in invokes.ToArray())
            {
                if (!invokes.Contains(entry) || Time.time < entry.time)
                {
                    continue;
                }
                if (entry.repeatRate < 0f)
                {
                    invokes.Remove(entry);
                }
                else
                {
                    entry.time += entry.repeatRate > 0f ? entry.repeatRate : Time.deltaTime;
                }
                if (!entry.target.destroyed)
                {
                    Messages.Call(entry.target, entry.method);
                }
            }
        }

        static void RunTickers()
        {
            foreach (Func<bool> tick in tickers.ToArray())
            {
                bool more;
                try
                {
                    more = tick();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (!more)
                {
                    tickers.Remove(tick);
                }
            }
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            destroys.Add(new DestroyEntry { target = target, time = Time.time + delay });
        }

        static void RunDestroys()
        {
            foreach (DestroyEntry entry in destroys.ToArray())
            {
                if (Time.time >= entry.time)
                {
                    destroys.Remove(entry);
                    Lifecycle.DestroyNow(entry.target);
                }
            }
        }

        internal static string SceneFile(string sceneName)
        {
            // Any name that starts with cs maps to Game.scene, while Unity looks each scene up by
            // its own name among the scenes in the build.
            string file = sceneName.StartsWith("cs") ? "Game" : sceneName;
            return Path.Combine(ScenesFolder ?? "Scenes", file + ".scene");
        }

        internal static void RequestScene(string sceneName)
        {
            pendingScene = sceneName;
        }

        internal static void RequestSceneAsync(AsyncOperation operation)
        {
            sceneLoads.Add(operation);
        }

        /// <summary>
        /// An async load creeps to 0.9 over three frames and waits there for allowSceneActivation.
        /// </summary>
        static void RunSceneLoads()
        {
            if (pendingScene != null)
            {
                string sceneName = pendingScene;
                pendingScene = null;
                SwitchScene(sceneName);
            }
            foreach (AsyncOperation operation in sceneLoads.ToArray())
            {
                if (operation.progress < 0.9f)
                {
                    operation.progress = Math.Min(0.9f, operation.progress + 0.3f);
                }
                else if (operation.allowSceneActivation)
                {
                    sceneLoads.Remove(operation);
                    SwitchScene(operation.sceneName);
                    operation.progress = 1f;
                    operation.isDone = true;
                }
            }
        }

        /// <summary>
        /// Destroys the roots not kept by DontDestroyOnLoad, then builds and wakes the new scene.
        /// </summary>
        static void SwitchScene(string sceneName)
        {
            string file = SceneFile(sceneName);
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.keepOnLoad)
                {
                    Lifecycle.DestroyNow(root);
                }
            }
            activeScene = sceneName;
            // A name with no scene file makes File.ReadAllText throw out of Step after the old
            // roots have already been destroyed, while Unity's SceneManager logs an error for a
            // scene that is not in the build and keeps the current one.
            List<GameObject> built = AssetLoader.BuildScene(File.ReadAllText(file));
            foreach (GameObject go in built)
            {
                go.inScene = true;
                AddRoot(go);
            }
            foreach (GameObject go in built)
            {
                Lifecycle.Activate(go);
            }
            Debug.Log("Scene loaded: " + sceneName);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
