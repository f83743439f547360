// Stand-in for the Unity player loop (the host's part, no Unity API): advances frames, runs the lifecycle, destroys, loads scenes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameSeconds = 1f / 30f;
        internal const float FixedSeconds = 0.02f;

        internal static readonly List<GameObject> SceneObjects = new List<GameObject>();
        internal static readonly SortedDictionary<int, Action> Builders = new SortedDictionary<int, Action>();
        internal static readonly Dictionary<string, Func<string, GameObject>> PrefabBuilders = new Dictionary<string, Func<string, GameObject>>();

        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<KeyValuePair<Object, double>> toDestroyLater = new List<KeyValuePair<Object, double>>();
        private static readonly List<AsyncOperation> sceneLoads = new List<AsyncOperation>();
        private static int deferDepth;
        private static float fixedTime;

        // Every exception the lifecycle caught and logged, as Unity's console shows them; Reset clears it.
        public static readonly List<Exception> Exceptions = new List<Exception>();

        // Raised once a frame after Update, coroutines and invokes: tweens, Spine and UniRx advance here.
        public static event Action OnFrame;

        // Raised by Reset after every object is gone, so other stand-ins drop their state.
        public static event Action Resetting;

        public static void RegisterScene(int buildIndex, Action build)
        {
            Builders[buildIndex] = build;
        }

        // A prefab that Resources.Load finds under a path prefix (a map), built by the host from the path; null: a blank prefab.
        public static void RegisterPrefab(string pathPrefix, Func<string, GameObject> build)
        {
            PrefabBuilders[pathPrefix] = build;
        }

        // A prefab: an object outside the scene that nothing updates, for Instantiate to copy.
        public static GameObject CreatePrefab(string name)
        {
            return new GameObject(name, true);
        }

        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        public static void RunFor(float seconds)
        {
            double end = Time.unscaledExact + seconds - 1e-6;
            while (Time.unscaledExact < end)
            {
                Step();
            }
        }

        public static void Step()
        {
            UnitySynchronizationContext.Install();
            // Every Step passes exactly FrameSeconds (1/30 s) to Time.Advance, whereas Unity's
            // frame length follows real elapsed time and varies from frame to frame.
            Time.Advance(FrameSeconds);
            LoadPendingScene();
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (!b.started && b.awoken && !b.destroyed && b.isActiveAndEnabled)
                {
                    b.started = true;
                    if (Messages.Call(b, b.messages.Start) is IEnumerator routine)
                    {
                        Coroutines.Start(b, routine);
                    }
                }
            }

            RunEach(b => b.update);
            UnitySynchronizationContext.Main.Execute();
            Coroutines.Tick();
            Invokes.Run();
            Raise(OnFrame);
            RunEach(b => b.lateUpdate);
            // Fixed steps run here, after LateUpdate, as many as the carried-over time allows.
            // With a deltaTime of 1/30 s and 0.02 s steps, the first frame runs one (0.0333 leaves
            // 0.0133) and the second runs two (0.0467 leaves 0.0067). Unity runs FixedUpdate
            // before Update in each frame.
            for (fixedTime += Time.deltaTime; fixedTime >= FixedSeconds; fixedTime -= FixedSeconds)
            {
                Time.inFixedStep = true;
                RunEach(b => b.fixedUpdate);
                Time.inFixedStep = false;
            }

            DestroyDue();
            behaviours.RemoveAll(b => b.destroyed);
        }

        public static void Reset()
        {
            foreach (GameObject go in SceneObjects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }

            Raise(Resetting);
            Exceptions.Clear();
            SceneObjects.Clear();
            behaviours.Clear();
            deferred.Clear();
            deferDepth = 0;
            toDestroy.Clear();
            toDestroyLater.Clear();
            sceneLoads.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Resources.Clear();
            Time.Reset();
            fixedTime = 0f;
            PlayerPrefs.Load();
        }

        private static void RunEach(Func<MonoBehaviour, Action> message)
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                Action call = message(b);
                if (call != null && b.started && !b.destroyed && b.isActiveAndEnabled)
                {
                    try
                    {
                        call();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        private static void Raise(Action handlers)
        {
            if (handlers == null)
            {
                return;
            }

            foreach (Action handler in handlers.GetInvocationList())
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

        // Awake and OnEnable wait while a scene is built or a copy made, as Unity fills fields first.
        internal static void BeginDefer()
        {
            deferDepth++;
        }

        internal static void EndDefer()
        {
            if (--deferDepth > 0)
            {
                return;
            }

            MonoBehaviour[] ready = deferred.ToArray();
            deferred.Clear();
            foreach (MonoBehaviour b in ready)
            {
                Wake(b);
            }
        }

        internal static void Added(MonoBehaviour b)
        {
            if (b.gameObject.isAsset)
            {
                return;
            }

            b.messages = Messages.For(b.GetType());
            b.update = Messages.Bind(b, b.messages.Update);
            b.lateUpdate = Messages.Bind(b, b.messages.LateUpdate);
            b.fixedUpdate = Messages.Bind(b, b.messages.FixedUpdate);
            behaviours.Add(b);
            Wake(b);
        }

        private static void Wake(MonoBehaviour b)
        {
            if (b.destroyed || !b.gameObject.activeInHierarchy)
            {
                return;
            }

            if (deferDepth > 0)
            {
                deferred.Add(b);
                return;
            }

            if (!b.awoken)
            {
                b.awoken = true;
                Messages.Call(b, b.messages.Awake);
            }

            if (b.enabled && !b.onEnableCalled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.onEnableCalled = true;
                Messages.Call(b, b.messages.OnEnable);
            }
        }

        private static void Sleep(MonoBehaviour b)
        {
            if (b.onEnableCalled)
            {
                b.onEnableCalled = false;
                Messages.Call(b, b.messages.OnDisable);
            }
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (b.gameObject == null || b.gameObject.isAsset || b.messages == null)
            {
                return;
            }

            if (b.enabled)
            {
                Wake(b);
            }
            else
            {
                Sleep(b);
            }
        }

        internal static void ActivationChanged(GameObject go, bool wasLive)
        {
            bool live = go.activeInHierarchy;
            if (go.isAsset || live == wasLive)
            {
                return;
            }

            foreach (MonoBehaviour b in Behaviours(go, new List<MonoBehaviour>()))
            {
                if (live)
                {
                    Wake(b);
                }
                else
                {
                    Sleep(b);
                    Coroutines.StopAll(b);
                }
            }
        }

        // The scripts of an object and of its children that share its activity.
        private static List<MonoBehaviour> Behaviours(GameObject go, List<MonoBehaviour> found)
        {
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour b && !b.destroyed)
                {
                    found.Add(b);
                }
            }

            foreach (Transform child in go.transform.children)
            {
                if (child.gameObject.active)
                {
                    Behaviours(child.gameObject, found);
                }
            }

            return found;
        }

        internal static void DestroyLater(Object obj, float t)
        {
            if ((object)obj == null || obj.destroyed)
            {
                return;
            }

            if (t > 0f)
            {
                toDestroyLater.Add(new KeyValuePair<Object, double>(obj, Time.timeExact + t));
            }
            else
            {
                toDestroy.Add(obj);
            }
        }

        private static void DestroyDue()
        {
            for (int i = toDestroyLater.Count - 1; i >= 0; i--)
            {
                if (toDestroyLater[i].Value <= Time.timeExact)
                {
                    toDestroy.Add(toDestroyLater[i].Key);
                    toDestroyLater.RemoveAt(i);
                }
            }

            while (toDestroy.Count > 0)
            {
                Object[] batch = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed)
            {
                return;
            }

            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }

            if (obj is Component component)
            {
                if (component is MonoBehaviour b)
                {
                    Sleep(b);
                    Gone(b);
                }

                component.gameObject.components.Remove(component);
                component.destroyed = true;
                return;
            }

            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                Tree(go, all);
                foreach (GameObject each in all)
                {
                    foreach (Component c in each.components.ToArray())
                    {
                        if (c is MonoBehaviour b)
                        {
                            Sleep(b);
                        }
                    }
                }

                foreach (GameObject each in all)
                {
                    foreach (Component c in each.components.ToArray())
                    {
                        if (c is MonoBehaviour b)
                        {
                            Gone(b);
                        }

                        c.destroyed = true;
                    }

                    each.destroyed = true;
                }

                go.transform.parentTransform?.children.Remove(go.transform);
                SceneObjects.RemoveAll(each => each.destroyed);
                return;
            }

            obj.destroyed = true;
        }

        private static void Gone(MonoBehaviour b)
        {
            if (b.awoken && !b.destroyed)
            {
                Messages.Call(b, b.messages?.OnDestroy);
            }

            Coroutines.StopAll(b);
            Invokes.CancelAll(b);
        }

        private static void Tree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.children)
            {
                Tree(child.gameObject, all);
            }
        }

        internal static AsyncOperation LoadScene(int buildIndex, bool nextFrame)
        {
            if (!Builders.ContainsKey(buildIndex))
            {
                Debug.LogError("Scene with build index: " + buildIndex + " couldn't be loaded because it has not been added to the build settings");
                return null;
            }

            var operation = new AsyncOperation { sceneIndex = buildIndex, progress = nextFrame ? 0.9f : 0f };
            sceneLoads.Add(operation);
            return operation;
        }

        // A load reaches 0.9 in its first frame and then waits for allowSceneActivation.
        private static void LoadPendingScene()
        {
            if (sceneLoads.Count == 0)
            {
                return;
            }

            AsyncOperation operation = sceneLoads[0];
            if (operation.progress < 0.9f)
            {
                operation.progress = 0.9f;
                return;
            }

            if (!operation.allowSceneActivation)
            {
                return;
            }

            sceneLoads.RemoveAt(0);
            foreach (GameObject go in SceneObjects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
                {
                    DestroyNow(go);
                }
            }

            BeginDefer();
            try
            {
                Builders[operation.sceneIndex]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                EndDefer();
            }

            operation.progress = 1f;
            operation.isDone = true;
        }
    }
}
