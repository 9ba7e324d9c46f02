// Stand-in for the Unity engine: Unity is not on these machines.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// The engine's frame loop and the hooks through which the player (the host program) drives it.
    /// One <see cref="Frame"/>: queued level loads, Start, FixedUpdate, Update, coroutines, Invoke timers, <see cref="Ticked"/>,
    /// LateUpdate, end-of-frame coroutines, then the pending Destroys.
    /// </summary>
    public static class PlayerLoop
    {
        internal sealed class InvokeTimer
        {
            internal readonly MonoBehaviour Owner;
            internal readonly string MethodName;
            internal double Due;
            internal readonly double Rate;

            internal InvokeTimer(MonoBehaviour owner, string methodName, double due, double rate)
            {
                Owner = owner;
                MethodName = methodName;
                Due = due;
                Rate = rate;
            }
        }

        private sealed class PendingLoad
        {
            internal string Name;
            internal bool Additive;
            internal AsyncOperation Operation;
        }

        private const double Epsilon = 1e-7;

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeTimer> s_Invokes = new List<InvokeTimer>();
        internal static readonly List<WWW> s_Downloads = new List<WWW>();
        private static readonly List<KeyValuePair<Object, double>> s_PendingDestroys = new List<KeyValuePair<Object, double>>();
        private static readonly List<PendingLoad> s_PendingLoads = new List<PendingLoad>();
        private static readonly List<GameObject> s_Deferred = new List<GameObject>();
        private static int s_DeferDepth;
        private static int s_AssetDepth;
        private static bool s_InFrame;
        private static string s_ResourcesFolder;
        private static string s_DataFolder;
        private static float s_FrameStep = 1f / 60f;

        #region Hooks for the player

        /// <summary>Raised every frame after Update and the coroutines, before LateUpdate (placeholders advance on it).</summary>
        public static event Action Ticked;

        /// <summary>Builds the named scene's objects and gives back its root object (null: no such scene). Set by the player.</summary>
        public static Func<string, GameObject> SceneLoader;

        /// <summary>Gives the asset at a Resources path for a type (prefabs, art), or null. Set by the player.</summary>
        public static Func<string, Type, Object> ResourceLoader;

        /// <summary>Where Resources finds text assets; defaults to src/Assets/Resources above the working or program folder.</summary>
        public static string ResourcesFolder
        {
            get
            {
                if (s_ResourcesFolder == null)
                {
                    s_ResourcesFolder = FindResourcesFolder(Directory.GetCurrentDirectory()) ?? FindResourcesFolder(AppContext.BaseDirectory)
                        ?? Path.Combine(Directory.GetCurrentDirectory(), "src", "Assets", "Resources");
                }
                return s_ResourcesFolder;
            }
            set { s_ResourcesFolder = value; }
        }

        /// <summary>Folder of the device's own files (persistentDataPath, temporaryCachePath, PlayerPrefs).</summary>
        public static string DataFolder
        {
            get { return s_DataFolder ?? (s_DataFolder = Path.Combine(Path.GetTempPath(), "SlotsClubPlayer")); }
            set
            {
                s_DataFolder = value;
                PlayerPrefs.Unload();
            }
        }

        /// <summary>Seconds of the stand-in's clock per frame (Time.deltaTime before timeScale).</summary>
        public static float FrameStep
        {
            get { return s_FrameStep; }
            set { s_FrameStep = value; }
        }

        /// <summary>What Application.internetReachability answers.</summary>
        public static NetworkReachability InternetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Set once the game called Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>The scene's objects (not assets), active or not, in creation order.</summary>
        public static GameObject[] AllObjects
        {
            get { return SceneObjects(); }
        }

        /// <summary>Builds assets (prefabs): objects made inside are not in the scene and get no messages until instantiated.</summary>
        public static T CreateAsset<T>(Func<T> build)
        {
            s_AssetDepth++;
            try
            {
                return build();
            }
            finally
            {
                s_AssetDepth--;
            }
        }

        /// <summary>Loads a level now (the first scene); Application.LoadLevel* queue theirs for the next frame.</summary>
        public static void LoadScene(string name, bool additive)
        {
            LoadNow(name, additive);
        }

        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (behaviour.IsAlive && behaviour.m_AwakeCalled && behaviour.gameObject.activeInHierarchy)
                {
                    Messages.Send(behaviour, "OnApplicationPause", paused);
                }
            }
            if (paused)
            {
                PlayerPrefs.Save();
            }
        }

        public static void SendApplicationQuit()
        {
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (behaviour.IsAlive && behaviour.m_AwakeCalled && behaviour.gameObject.activeInHierarchy)
                {
                    Messages.Send(behaviour, "OnApplicationQuit");
                }
            }
            PlayerPrefs.Save();
        }

        #endregion

        #region Input for the player

        /// <summary>Holds or releases a key from the next frame on (GetKeyDown / GetKeyUp are true for that one frame).</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            Input.Queue(key, held, false);
        }

        /// <summary>Presses a key for one frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.Queue(key, true, true);
        }

        /// <summary>Holds or releases a mouse button from the next frame on.</summary>
        public static void SetMouseButton(int button, bool held)
        {
            Input.QueueMouse(button, held);
        }

        public static void SetMousePosition(Vector3 position)
        {
            Input.s_MousePosition = position;
        }

        /// <summary>The touches of the next frame (one frame only).</summary>
        public static void SetTouches(params Touch[] touches)
        {
            Input.s_PendingTouches = touches ?? new Touch[0];
        }

        #endregion

        #region Frame

        public static void Frame()
        {
            if (s_InFrame)
            {
                throw new InvalidOperationException("PlayerLoop.Frame() called from inside a frame.");
            }
            s_InFrame = true;
            try
            {
                WaitForDownloads();
                Time.s_FrameCount++;
                Time.s_UnscaledTime += s_FrameStep;
                Time.s_Time += s_FrameStep * Time.timeScale;
                Input.BeginFrame();
                RunPendingLoads();
                RunStarts();
                RunFixedSteps();
                RunStarts();
                Broadcast("Update");
                RunCoroutines(Coroutine.WaitKind.NextFrame);
                RunInvokes();
                RaiseTicked();
                Broadcast("LateUpdate");
                RunCoroutines(Coroutine.WaitKind.EndOfFrame);
                RunDestroys();
            }
            finally
            {
                s_InFrame = false;
            }
        }

        /// <summary>Destroys everything and clears the engine's state, so the game can be started again in this process.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Transform.m_Parent == null)
                {
                    DestroyNow(go);
                }
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            lock (s_Downloads)
            {
                s_Downloads.Clear();
            }
            s_PendingDestroys.Clear();
            s_PendingLoads.Clear();
            s_Deferred.Clear();
            s_DeferDepth = 0;
            s_AssetDepth = 0;
            s_InFrame = false;
            Ticked = null;
            PhysicsWorld.Reset();
            QuitRequested = false;
            InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Time.Reset();
            Input.Reset();
            Resources.ClearCache();
            Application.s_LoadedLevelName = string.Empty;
        }

        /// <summary>Holds the frame until each request in flight is in, or has been out as long (wall-clock) as game time will have run since.</summary>
        private static void WaitForDownloads()
        {
            WWW[] pending;
            lock (s_Downloads)
            {
                s_Downloads.RemoveAll(x => x.isDone);
                pending = s_Downloads.ToArray();
            }
            foreach (WWW download in pending)
            {
                download.Wait(Time.s_UnscaledTime + s_FrameStep);
            }
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
                {
                    if (behaviour.m_OnEnableSent && !behaviour.m_StartCalled && behaviour.IsAlive)
                    {
                        behaviour.m_StartCalled = true;
                        any = true;
                        Messages.Send(behaviour, "Start");
                    }
                }
                if (!any)
                {
                    break;
                }
            }
        }

        private static void RunFixedSteps()
        {
            double step = Time.fixedDeltaTime;
            int count = 0;
            while (step > 0 && Time.s_FixedTime + step <= Time.s_Time + Epsilon)
            {
                if (++count > 10)
                {
                    Time.s_FixedTime = Time.s_Time;
                    break;
                }
                Time.s_FixedTime += step;
                Time.s_InFixedStep = true;
                try
                {
                    Broadcast("FixedUpdate");
                    RunCoroutines(Coroutine.WaitKind.FixedUpdate);
                    PhysicsWorld.Step((float)step);
                }
                finally
                {
                    Time.s_InFixedStep = false;
                }
            }
        }

        /// <summary>Sends a per-frame message to every started, enabled script of an active object.</summary>
        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (behaviour.m_OnEnableSent && behaviour.m_StartCalled && behaviour.IsAlive && Messages.Has(behaviour.GetType(), message))
                {
                    Messages.Send(behaviour, message);
                }
            }
        }

        private static void RunCoroutines(Coroutine.WaitKind phase)
        {
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                if (coroutine.m_Done)
                {
                    continue;
                }
                if (!coroutine.m_Owner.IsAlive || !coroutine.m_Owner.gameObject.activeInHierarchy)
                {
                    coroutine.Stop();
                }
                else if (coroutine.IsReady(phase))
                {
                    coroutine.Step();
                }
            }
        }

        private static void RunInvokes()
        {
            foreach (InvokeTimer timer in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(timer))
                {
                    continue;
                }
                if (!timer.Owner.IsAlive)
                {
                    s_Invokes.Remove(timer);
                    continue;
                }
                if (Time.s_Time + Epsilon < timer.Due)
                {
                    continue;
                }
                if (timer.Rate > 0)
                {
                    timer.Due += timer.Rate;
                }
                else
                {
                    s_Invokes.Remove(timer);
                }
                if (!Messages.Send(timer.Owner, timer.MethodName))
                {
                    Debug.LogError("Trying to Invoke method: " + timer.Owner.GetType().Name + "." + timer.MethodName + " couldn't be called.");
                }
            }
        }

        private static void RaiseTicked()
        {
            Action ticked = Ticked;
            if (ticked == null)
            {
                return;
            }
            foreach (Action handler in ticked.GetInvocationList())
            {
                try
                {
                    handler();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private static void RunDestroys()
        {
            for (int pass = 0; pass < 10 && s_PendingDestroys.Count > 0; pass++)
            {
                List<Object> due = new List<Object>();
                s_PendingDestroys.RemoveAll(x =>
                {
                    if (x.Value <= Time.s_Time + Epsilon)
                    {
                        due.Add(x.Key);
                        return true;
                    }
                    return false;
                });
                if (due.Count == 0)
                {
                    break;
                }
                foreach (Object obj in due)
                {
                    DestroyNow(obj);
                }
            }
            s_Behaviours.RemoveAll(x => x.m_Destroyed);
            s_Objects.RemoveAll(x => x.m_Destroyed);
        }

        #endregion

        #region Objects and their messages

        internal static void Register(GameObject go)
        {
            if (s_AssetDepth > 0)
            {
                go.m_IsAsset = true;
            }
            s_Objects.Add(go);
        }

        internal static GameObject[] SceneObjects()
        {
            return s_Objects.FindAll(x => !x.m_IsAsset && !x.m_Destroyed).ToArray();
        }

        /// <summary>Brings the scripts of the object and everything below it in line with their activation.</summary>
        internal static void RefreshHierarchy(GameObject go)
        {
            foreach (Transform t in go.m_Transform.Subtree())
            {
                RefreshObject(t.m_GameObject);
            }
        }

        private static void RefreshObject(GameObject go)
        {
            foreach (Component component in go.m_Components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null)
                {
                    RefreshBehaviour(behaviour);
                }
            }
        }

        /// <summary>
        /// Awake the first time the script's object is active, then OnEnable / OnDisable whenever "enabled and active"
        /// changes; deactivation stops the script's coroutines.
        /// </summary>
        internal static void RefreshBehaviour(MonoBehaviour behaviour)
        {
            if (!behaviour.IsAlive)
            {
                return;
            }
            GameObject go = behaviour.m_GameObject;
            bool active = !go.m_IsAsset && go.activeInHierarchy;
            if (active && !behaviour.m_AwakeCalled)
            {
                if (s_DeferDepth > 0)
                {
                    if (!s_Deferred.Contains(go))
                    {
                        s_Deferred.Add(go);
                    }
                    return;
                }
                behaviour.m_AwakeCalled = true;
                Messages.Send(behaviour, "Awake");
                if (!behaviour.IsAlive)
                {
                    return;
                }
                active = go.activeInHierarchy;
            }
            bool enabled = active && behaviour.m_AwakeCalled && behaviour.m_Enabled;
            if (enabled != behaviour.m_OnEnableSent)
            {
                behaviour.m_OnEnableSent = enabled;
                Messages.Send(behaviour, enabled ? "OnEnable" : "OnDisable");
            }
            if (!active)
            {
                StopCoroutines(behaviour);
            }
        }

        internal static void StopCoroutines(MonoBehaviour behaviour)
        {
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                if (ReferenceEquals(coroutine.m_Owner, behaviour))
                {
                    coroutine.Stop();
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            }
            else if (obj is Component)
            {
                DestroyComponent((Component)obj);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        /// <summary>OnDisable, then OnDestroy, for the whole hierarchy; then it is gone (== null).</summary>
        private static void DestroyGameObject(GameObject go)
        {
            List<Transform> subtree = go.m_Transform.Subtree();
            foreach (Transform t in subtree)
            {
                foreach (Component component in t.m_GameObject.m_Components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null && behaviour.m_OnEnableSent && !behaviour.m_Destroyed)
                    {
                        behaviour.m_OnEnableSent = false;
                        Messages.Send(behaviour, "OnDisable");
                    }
                }
            }
            foreach (Transform t in subtree)
            {
                foreach (Component component in t.m_GameObject.m_Components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null && behaviour.m_AwakeCalled && !behaviour.m_Destroyed)
                    {
                        Messages.Send(behaviour, "OnDestroy");
                    }
                }
            }
            Transform root = go.m_Transform;
            if (root.m_Parent != null)
            {
                root.m_Parent.m_Children.Remove(root);
                root.m_Parent = null;
            }
            foreach (Transform t in subtree)
            {
                GameObject dying = t.m_GameObject;
                dying.m_Destroyed = true;
                foreach (Component component in dying.m_Components)
                {
                    component.m_Destroyed = true;
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null)
                    {
                        Forget(behaviour);
                    }
                }
            }
        }

        private static void DestroyComponent(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                if (behaviour.m_OnEnableSent)
                {
                    behaviour.m_OnEnableSent = false;
                    Messages.Send(behaviour, "OnDisable");
                }
                if (behaviour.m_AwakeCalled)
                {
                    Messages.Send(behaviour, "OnDestroy");
                }
                Forget(behaviour);
            }
            component.m_Destroyed = true;
            if (component.m_GameObject != null)
            {
                component.m_GameObject.m_Components.Remove(component);
            }
        }

        private static void Forget(MonoBehaviour behaviour)
        {
            StopCoroutines(behaviour);
            s_Invokes.RemoveAll(x => ReferenceEquals(x.Owner, behaviour));
        }

        #endregion

        #region Levels

        internal static void QueueLoad(string name, bool additive, AsyncOperation operation)
        {
            s_PendingLoads.Add(new PendingLoad { Name = name, Additive = additive, Operation = operation });
        }

        private static void RunPendingLoads()
        {
            foreach (PendingLoad load in s_PendingLoads.ToArray())
            {
                if (load.Operation != null && !load.Operation.allowSceneActivation)
                {
                    load.Operation.m_Progress = 0.9f;
                    continue;
                }
                s_PendingLoads.Remove(load);
                LoadNow(load.Name, load.Additive);
                if (load.Operation != null)
                {
                    load.Operation.Complete();
                }
            }
        }

        /// <summary>
        /// Builds the level through <see cref="SceneLoader"/>; a non-additive load then destroys the earlier objects that are
        /// not DontDestroyOnLoad. The new objects get Awake and OnEnable once all of them are built.
        /// </summary>
        private static void LoadNow(string name, bool additive)
        {
            Func<string, GameObject> loader = SceneLoader;
            if (loader == null)
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded: no scene loader is set.");
                return;
            }
            GameObject[] before = SceneObjects();
            GameObject root = null;
            BeginDefer();
            try
            {
                root = loader(name);
                if (root == null)
                {
                    Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                }
                else if (!additive)
                {
                    foreach (GameObject go in before)
                    {
                        if (go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad)
                        {
                            DestroyNow(go);
                        }
                    }
                    Application.s_LoadedLevelName = name;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                EndDefer();
            }
        }

        private static void BeginDefer()
        {
            s_DeferDepth++;
        }

        private static void EndDefer()
        {
            if (--s_DeferDepth > 0)
            {
                return;
            }
            GameObject[] deferred = s_Deferred.ToArray();
            s_Deferred.Clear();
            foreach (GameObject go in deferred)
            {
                if (!go.m_Destroyed)
                {
                    RefreshObject(go);
                }
            }
        }

        /// <summary>Instantiate's copies get their messages once the whole copy is built.</summary>
        internal static void RunDeferred(Action build)
        {
            BeginDefer();
            try
            {
                build();
            }
            finally
            {
                EndDefer();
            }
        }

        #endregion

        private static string FindResourcesFolder(string start)
        {
            for (DirectoryInfo dir = string.IsNullOrEmpty(start) ? null : new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                string candidate = Path.Combine(dir.FullName, "src", "Assets", "Resources");
                if (Directory.Exists(candidate))
                {
                    return candidate;
                }
            }
            return null;
        }
    }
}
