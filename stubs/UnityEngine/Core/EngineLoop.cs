// Headless stand-in only (not Unity): the frame loop and object registry that the host program and the
// tests drive in place of the Unity player. Simulated time advances by a fixed step each frame, as fast
// as the machine goes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs frames: pending Start calls, Update, coroutines, end-of-frame destruction, and scene
    /// loads. Messages are found by name on each behaviour, private ones too.
    /// </summary>
    public static class EngineLoop
    {
        internal const string PersistentSceneName = "DontDestroyOnLoad";

        /// <summary>
        /// Simulated seconds per frame.
        /// </summary>
        private const float FrameTime = 1f / 30f;

        private static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> PendingStart = new List<MonoBehaviour>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<Object> PendingDestroy = new List<Object>();
        private static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> Methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly List<Exception> Exceptions = new List<Exception>();
        private static HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _keysNext = new HashSet<KeyCode>();
        private static string _pendingScene;
        private static AsyncOperation _pendingOperation;
        private static int _pendingStage;

        /// <summary>
        /// Set by Application.Quit; Run stops at it.
        /// </summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// Exceptions thrown by messages and coroutines (Unity logs them and goes on).
        /// </summary>
        public static IReadOnlyList<Exception> LoggedExceptions => Exceptions;

        /// <summary>
        /// The texture of the last Cursor.SetCursor; null for the system cursor.
        /// </summary>
        public static Texture2D CursorTexture => Cursor.Texture;

        /// <summary>
        /// Says what creates the objects of a scene when it loads.
        /// </summary>
        public static void RegisterScene(string name, Action build) => Scenes[name] = build;

        /// <summary>
        /// Keeps an object out of every scene, as a prefab asset: no messages, not found by lookups.
        /// Call it before adding components.
        /// </summary>
        public static GameObject MakePrefab(GameObject gameObject)
        {
            gameObject.IsPrefab = true;
            RefreshActivation(gameObject);
            return gameObject;
        }

        /// <summary>
        /// Calls every static method marked [RuntimeInitializeOnLoadMethod] in the assembly.
        /// </summary>
        public static void RunInitializeOnLoadMethods(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes())
            {
                foreach (var method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null)
                    {
                        method.Invoke(null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Runs frames until the simulated seconds have passed or the application quit.
        /// </summary>
        public static void Run(float seconds)
        {
            var end = Time.unscaledTime + seconds - FrameTime / 2;
            while (Time.unscaledTime < end && !QuitRequested)
            {
                Step();
            }
        }

        /// <summary>
        /// Runs one frame.
        /// </summary>
        public static void Step()
        {
            Time.Advance(FrameTime);
            _keysDown = _keysNext;
            _keysNext = new HashSet<KeyCode>();
            ProcessSceneLoad();

            var starting = PendingStart.ToList();
            PendingStart.Clear();
            foreach (var behaviour in starting)
            {
                if (!behaviour.Destroyed && !behaviour.Started && behaviour.isActiveAndEnabled)
                {
                    behaviour.Started = true;
                    Invoke(behaviour, "Start", null);
                }
            }

            // Only Update is sent each frame; FixedUpdate and LateUpdate, which Unity's player
            // loop also calls, are never invoked here.
            foreach (var behaviour in RunningBehaviours())
            {
                Invoke(behaviour, "Update", null);
            }

            ResumeCoroutines(false);
            ResumeCoroutines(true);
            // Deferred destruction happens here after the end-of-frame coroutines have resumed,
            // whereas Unity destroys objects before rendering and so before WaitForEndOfFrame
            // coroutines resume.
            var destroying = PendingDestroy.ToList();
            PendingDestroy.Clear();
            foreach (var obj in destroying)
            {
                DestroyNow(obj);
            }

            _keysDown.Clear();
        }

        /// <summary>
        /// A fresh engine with one empty active scene named "Scene": the scene's objects are
        /// destroyed as a scene unload destroys them; DontDestroyOnLoad objects and prefabs are
        /// dropped without messages, as they are at the end of a player's process. The scenes are
        /// forgotten and time starts again.
        /// </summary>
        public static void Reset()
        {
            DestroySceneRoots();
            foreach (var gameObject in Objects.ToList())
            {
                foreach (var component in gameObject.Components)
                {
                    component.Destroyed = true;
                }

                gameObject.Destroyed = true;
            }

            Objects.Clear();
            PendingStart.Clear();
            Coroutines.Clear();
            PendingDestroy.Clear();
            Scenes.Clear();
            Exceptions.Clear();
            _keysDown.Clear();
            _keysNext.Clear();
            _pendingScene = null;
            _pendingOperation = null;
            QuitRequested = false;
            Time.Reset();
            SceneManager.SetActiveScene("Scene");
        }

        /// <summary>
        /// Holds a key down during the next frame.
        /// </summary>
        public static void PressKey(KeyCode key) => _keysNext.Add(key);

        internal static bool IsKeyDown(KeyCode key) => _keysDown.Contains(key);

        /// <summary>
        /// A click of the mouse on an object, as Unity's mouse sends it: only to an active object with
        /// an enabled 2D collider. Returns whether the click reached it.
        /// </summary>
        public static bool MouseClick(GameObject gameObject) => SendMouse(gameObject, "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton");

        public static bool MouseEnter(GameObject gameObject) => SendMouse(gameObject, "OnMouseEnter", "OnMouseOver");

        /// <summary>
        /// The player window gaining or losing focus.
        /// </summary>
        public static void SetApplicationFocus(bool hasFocus)
        {
            foreach (var behaviour in RunningBehaviours())
            {
                Invoke(behaviour, "OnApplicationFocus", hasFocus);
            }
        }

        private static bool SendMouse(GameObject gameObject, params string[] messages)
        {
            // Only a PolygonCollider2D lets the mouse message through here, and no camera or
            // pointer position is checked; Unity's mouse messages work with any 2D or 3D collider
            // hit by a ray from the camera.
            var collider = gameObject.GetComponent<PolygonCollider2D>();
            if (!gameObject.activeInHierarchy || collider == null || !collider.enabled)
            {
                return false;
            }

            foreach (var message in messages)
            {
                foreach (var behaviour in gameObject.GetComponents<MonoBehaviour>())
                {
                    if (behaviour.isActiveAndEnabled)
                    {
                        Invoke(behaviour, message, null);
                    }
                }
            }

            return true;
        }

        internal static void Register(GameObject gameObject) => Objects.Add(gameObject);

        internal static List<GameObject> SceneObjects() => Objects.Where(gameObject => !gameObject.Destroyed && !gameObject.IsPrefabObject).ToList();

        private static List<MonoBehaviour> RunningBehaviours()
        {
            var result = new List<MonoBehaviour>();
            foreach (var gameObject in SceneObjects())
            {
                if (gameObject.activeInHierarchy)
                {
                    result.AddRange(gameObject.Components.OfType<MonoBehaviour>().Where(behaviour => behaviour.enabled && behaviour.Started && !behaviour.Destroyed));
                }
            }

            return result;
        }

        /// <summary>
        /// Brings the messages of a hierarchy (or of one component) in line with its activity:
        /// Awake on first activation, OnEnable/OnDisable on changes, Start queued for the next frame.
        /// </summary>
        internal static void RefreshActivation(GameObject gameObject, Component only = null)
        {
            if (only != null)
            {
                if (only is MonoBehaviour behaviour)
                {
                    Apply(behaviour);
                }

                return;
            }

            foreach (var component in gameObject.Components.ToList())
            {
                if (component is MonoBehaviour behaviour)
                {
                    Apply(behaviour);
                }
            }

            foreach (var child in gameObject.transform.Children.ToList())
            {
                RefreshActivation(child.gameObject);
            }
        }

        private static void Apply(MonoBehaviour behaviour)
        {
            if (behaviour.Destroyed)
            {
                return;
            }

            if (behaviour.gameObject.activeInHierarchy && !behaviour.Awoken)
            {
                behaviour.Awoken = true;
                Invoke(behaviour, "Awake", null);
            }

            var shouldBeEnabled = !behaviour.Destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
            if (shouldBeEnabled && !behaviour.EnabledCalled)
            {
                behaviour.EnabledCalled = true;
                Invoke(behaviour, "OnEnable", null);
                if (!behaviour.Started && !PendingStart.Contains(behaviour))
                {
                    PendingStart.Add(behaviour);
                }
            }
            else if (!shouldBeEnabled && behaviour.EnabledCalled)
            {
                behaviour.EnabledCalled = false;
                Invoke(behaviour, "OnDisable", null);
                if (!behaviour.gameObject.activeInHierarchy)
                {
                    StopCoroutines(behaviour);
                }
            }
        }

        /// <summary>
        /// Calls a message by name (the most derived declaration wins, private ones too); an exception
        /// is logged and kept, and the frame goes on.
        /// </summary>
        internal static void Invoke(MonoBehaviour behaviour, string name, object argument)
        {
            var method = FindMethod(behaviour.GetType(), name, argument == null ? 0 : 1);
            if (method == null)
            {
                return;
            }

            try
            {
                method.Invoke(behaviour, argument == null ? null : new[] { argument });
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException ?? exception);
            }
        }

        private static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (Methods.TryGetValue(key, out var cached))
            {
                return cached;
            }

            MethodInfo found = null;
            for (var current = type; current != null && current != typeof(MonoBehaviour) && found == null; current = current.BaseType)
            {
                found = current.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(method => method.Name == name && method.GetParameters().Length == parameterCount && !method.IsGenericMethodDefinition);
            }

            Methods[key] = found;
            return found;
        }

        internal static void RecordException(Exception exception) => Exceptions.Add(exception);

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            Coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var coroutine in Coroutines.Where(candidate => candidate.Owner == (object)owner).ToList())
            {
                Finish(coroutine);
            }
        }

        private static void Advance(Coroutine coroutine)
        {
            try
            {
                if (!coroutine.Routine.MoveNext())
                {
                    Finish(coroutine);
                    return;
                }
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
                Finish(coroutine);
                return;
            }

            if (coroutine.Finished)
            {
                return;
            }

            var yielded = coroutine.Routine.Current;
            coroutine.YieldFrame = Time.frameCount;
            coroutine.Waiting = yielded;
            if (yielded is WaitForSeconds wait)
            {
                coroutine.ResumeTime = Time.time + wait.Seconds;
            }
            else if (yielded is IEnumerator nested)
            {
                coroutine.Waiting = StartCoroutine(coroutine.Owner, nested);
            }
        }

        internal static void Finish(Coroutine coroutine)
        {
            coroutine.Finished = true;
            Coroutines.Remove(coroutine);
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (var coroutine in Coroutines.ToList())
            {
                if (coroutine.Finished)
                {
                    continue;
                }

                if (coroutine.Owner.Destroyed || !coroutine.Owner.gameObject.activeInHierarchy)
                {
                    Finish(coroutine);
                    continue;
                }

                if (IsReady(coroutine, endOfFrame))
                {
                    Advance(coroutine);
                }
            }
        }

        private static bool IsReady(Coroutine coroutine, bool endOfFrame)
        {
            if (coroutine.Waiting is WaitForEndOfFrame)
            {
                return endOfFrame;
            }

            if (endOfFrame || Time.frameCount <= coroutine.YieldFrame)
            {
                return false;
            }

            switch (coroutine.Waiting)
            {
                case WaitForSeconds _:
                    return Time.time >= coroutine.ResumeTime - 1e-5f;
                case Coroutine other:
                    return other.Finished;
                case AsyncOperation operation:
                    return operation.isDone;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                default:
                    return true;
            }
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (!PendingDestroy.Contains(obj))
            {
                PendingDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.Destroyed)
            {
                return;
            }

            switch (obj)
            {
                case GameObject gameObject:
                    DestroyGameObject(gameObject);
                    break;
                // Destroying a Transform here destroys its whole GameObject, whereas Unity refuses
                // to destroy a Transform component and logs an error instead.
                case Transform transform:
                    DestroyGameObject(transform.gameObject);
                    break;
                case Component component:
                    DestroyComponent(component);
                    break;
                default:
                    obj.Destroyed = true;
                    break;
            }
        }

        private static void DestroyGameObject(GameObject gameObject)
        {
            var nodes = new List<GameObject>();
            CollectHierarchy(gameObject, nodes);
            var behaviours = nodes.SelectMany(node => node.Components.OfType<MonoBehaviour>()).Where(behaviour => !behaviour.Destroyed).ToList();
            foreach (var behaviour in behaviours.Where(candidate => candidate.EnabledCalled))
            {
                behaviour.EnabledCalled = false;
                Invoke(behaviour, "OnDisable", null);
            }

            foreach (var behaviour in behaviours.Where(candidate => candidate.Awoken))
            {
                Invoke(behaviour, "OnDestroy", null);
            }

            foreach (var node in nodes)
            {
                foreach (var component in node.Components)
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        StopCoroutines(behaviour);
                    }

                    component.Destroyed = true;
                }

                node.Destroyed = true;
                Objects.Remove(node);
            }

            gameObject.transform.parent?.Children.Remove(gameObject.transform);
        }

        private static void CollectHierarchy(GameObject gameObject, List<GameObject> nodes)
        {
            nodes.Add(gameObject);
            foreach (var child in gameObject.transform.Children.ToList())
            {
                CollectHierarchy(child.gameObject, nodes);
            }
        }

        private static void DestroyComponent(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                if (behaviour.EnabledCalled)
                {
                    behaviour.EnabledCalled = false;
                    Invoke(behaviour, "OnDisable", null);
                }

                if (behaviour.Awoken)
                {
                    Invoke(behaviour, "OnDestroy", null);
                }

                StopCoroutines(behaviour);
            }

            component.Destroyed = true;
            component.gameObject?.RemoveComponent(component);
        }

        internal static AsyncOperation RequestSceneLoad(string name, bool async)
        {
            _pendingScene = name;
            _pendingOperation = new AsyncOperation();
            _pendingStage = async ? 0 : 1;
            return _pendingOperation;
        }

        private static void ProcessSceneLoad()
        {
            if (_pendingScene == null)
            {
                return;
            }

            if (_pendingStage == 0)
            {
                _pendingOperation.progress = 0.9f;
                _pendingStage = 1;
                return;
            }

            var name = _pendingScene;
            var operation = _pendingOperation;
            _pendingScene = null;
            _pendingOperation = null;
            DestroySceneRoots();
            SceneManager.SetActiveScene(name);
            // This log line belongs to the stub; Unity writes nothing to the log when a scene
            // finishes loading.
            Debug.Log("Scene loaded: " + name);
            // A name with no registered builder still loads here, as an empty scene, and the old
            // scene's roots are already gone; Unity instead refuses to load a scene missing from
            // the build and logs an error.
            if (Scenes.TryGetValue(name, out var build))
            {
                build();
            }

            operation.Complete();
        }

        /// <summary>
        /// Destroys the root objects of the scene, as a scene unload does; DontDestroyOnLoad objects
        /// and prefabs stay.
        /// </summary>
        private static void DestroySceneRoots()
        {
            foreach (var gameObject in Objects.Where(root => root.transform.parent == null && !root.IsPrefab && root.SceneName != PersistentSceneName).ToList())
            {
                DestroyNow(gameObject);
            }
        }
    }
}
