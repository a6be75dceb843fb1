// The engine stand-in's core (no Unity counterpart): the loaded scenes, the script lifecycle in
// Unity's order, messages found by reflection, coroutines, Invoke timers, deferred destroys and
// scene loads, and the frame loop that Host.Frame runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// SceneData holds a scene's roots, Timer and PendingLoad queue Invoke calls and scene loads,
    /// and Engine keeps each live Behaviour, coroutine, timer and pending destroy in static lists
    /// that Frame walks once per call. Objects made inside Build are awakened only after the build
    /// action returns, so a scene's Awake and OnEnable calls run together. Messages are looked up
    /// by reflection on name and argument count, and each lookup, a miss included, is cached.
    /// </summary>
    internal sealed class SceneData
    {
        internal readonly string name;
        internal readonly List<GameObject> roots = new List<GameObject>();
        internal bool loaded = true;

        internal SceneData(string name)
        {
            this.name = name;
        }
    }

    internal sealed class Timer
    {
        internal MonoBehaviour owner;
        internal string method;
        internal float at;
        internal float repeat;
    }

    internal sealed class PendingLoad
    {
        internal string name;
        internal LoadSceneMode mode;
        internal bool unload;
        internal int minFrame;
        internal AsyncOperation operation;
    }

    internal static class Engine
    {
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static SceneData activeScene;
        private static SceneData dontDestroy;
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<PendingLoad> pendingLoads = new List<PendingLoad>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static List<GameObject> building;
        private static SceneData buildScene;
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal static SceneData DontDestroyScene
        {
            get { return dontDestroy ?? (dontDestroy = new SceneData("DontDestroyOnLoad")); }
        }

        internal static void Reset()
        {
            foreach (GameObject go in AllGameObjects())
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            scenes.Clear();
            activeScene = null;
            dontDestroy = null;
            behaviours.Clear();
            coroutines.Clear();
            timers.Clear();
            pendingDestroy.Clear();
            pendingLoads.Clear();
            builders.Clear();
            building = null;
            buildScene = null;
            Physics.Reset();
        }

        // ---- scenes and the hierarchy ----

        internal static SceneData SceneForNewObjects()
        {
            if (buildScene != null)
                return buildScene;
            if (activeScene == null)
            {
                activeScene = new SceneData("");
                scenes.Add(activeScene);
            }
            return activeScene;
        }

        internal static void AddRoot(GameObject go, SceneData scene)
        {
            go.sceneData = scene;
            scene.roots.Add(go);
            if (building != null && !building.Contains(go))
                building.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            if (go.sceneData != null)
                go.sceneData.roots.Remove(go);
            go.sceneData = null;
        }

        internal static void MoveRoot(GameObject go, SceneData scene)
        {
            RemoveRoot(go);
            go.sceneData = scene;
            scene.roots.Add(go);
        }

        internal static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(go, list);
            return list;
        }

        private static void AddSubtree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children)
                AddSubtree(child.gameObject, list);
        }

        /// <summary>Every live object of the loaded scenes, depth first, DontDestroyOnLoad last.</summary>
        internal static List<GameObject> AllGameObjects()
        {
            List<GameObject> list = new List<GameObject>();
            List<SceneData> all = new List<SceneData>(scenes);
            if (dontDestroy != null)
                all.Add(dontDestroy);
            foreach (SceneData s in all)
                foreach (GameObject root in s.roots)
                    AddSubtree(root, list);
            return list;
        }

        // ---- the lifecycle ----

        internal static void ComponentAdded(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null)
                return;
            behaviours.Add(b);
            if (building != null)
            {
                if (!building.Contains(c.gameObject))
                    building.Add(c.gameObject);
                return;
            }
            if (c.gameObject.activeInHierarchy)
                Awaken(b);
        }

        private static void Awaken(Behaviour b)
        {
            if (b.awakened)
                return;
            b.awakened = true;
            if (b is MonoBehaviour)
                Call(b, "Awake");
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy && !b.enableState)
                Enable(b);
        }

        private static void Enable(Behaviour b)
        {
            b.enableState = true;
            if (b is MonoBehaviour)
                Call(b, "OnEnable");
            else
                b.EngineEnable();
        }

        private static void Disable(Behaviour b)
        {
            b.enableState = false;
            if (b is MonoBehaviour)
                Call(b, "OnDisable");
            else
                b.EngineDisable();
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (building != null || !b.awakened || !b.gameObject.activeInHierarchy)
                return;
            if (b.enabled && !b.enableState)
                Enable(b);
            else if (!b.enabled && b.enableState)
                Disable(b);
        }

        /// <summary>Runs OnEnable or OnDisable down the part of the hierarchy whose state changed.</summary>
        internal static void ActivationChanged(GameObject go, bool before)
        {
            if (building != null || go.destroyed || go.activeInHierarchy == before)
                return;
            Propagate(go, go, !before);
        }

        private static void Propagate(GameObject top, GameObject go, bool activate)
        {
            if (go != top && !go.activeSelf)
                return;
            foreach (Component c in new List<Component>(go.components))
            {
                Behaviour b = c as Behaviour;
                if (b == null || b.destroyed)
                    continue;
                if (activate)
                {
                    if (!go.activeInHierarchy)
                        return;
                    if (!b.awakened)
                        Awaken(b);
                    else if (b.enabled && !b.enableState)
                        Enable(b);
                }
                else
                {
                    if (b.enableState)
                        Disable(b);
                    if (b is MonoBehaviour mb)
                        StopCoroutines(mb, co => true);
                }
            }
            foreach (Transform child in new List<Transform>(go.transform.children))
                Propagate(top, child.gameObject, activate);
        }

        /// <summary>Creates objects as a scene load would: Awake and OnEnable only once build returns.</summary>
        internal static void Build(SceneData scene, Action build)
        {
            List<GameObject> outer = building;
            SceneData outerScene = buildScene;
            building = new List<GameObject>();
            buildScene = scene;
            List<GameObject> made = building;
            try
            {
                build();
            }
            finally
            {
                building = outer;
                buildScene = outerScene;
            }
            foreach (GameObject go in made)
                foreach (Component c in new List<Component>(go.components))
                    if (c is Behaviour b && !b.awakened && !b.destroyed && go.activeInHierarchy)
                        Awaken(b);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted.");
                    return;
                }
                Retire(c);
                c.gameObject.components.Remove(c);
                return;
            }
            List<GameObject> all = Subtree(go);
            foreach (GameObject g in all)
                foreach (Component c in new List<Component>(g.components))
                    if (c is Behaviour b && b.enableState)
                        Disable(b);
            foreach (GameObject g in all)
                foreach (Component c in new List<Component>(g.components))
                    Retire(c);
            if (go.transform.parent != null)
                go.transform.parent.children.Remove(go.transform);
            else
                RemoveRoot(go);
            foreach (GameObject g in all)
                g.destroyed = true;
        }

        private static void Retire(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                if (b.enableState)
                    Disable(b);
                if (b is MonoBehaviour mb)
                {
                    if (b.awakened)
                        Call(mb, "OnDestroy");
                    StopCoroutines(mb, co => true);
                    timers.RemoveAll(t => ReferenceEquals(t.owner, mb));
                }
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        // ---- messages ----

        private static MethodInfo Find(Type type, string name, int argc)
        {
            string key = type.FullName + "." + name + "/" + argc;
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argc)
                    {
                        found = m;
                        break;
                    }
            methods[key] = found;
            return found;
        }

        private static object Run(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        /// <summary>Calls a message with no arguments; null when the script has none.</summary>
        internal static object Call(Behaviour target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, 0);
            return m == null ? null : Run(m, target, null);
        }

        internal static void Call(Behaviour target, string name, object arg)
        {
            MethodInfo m = Find(target.GetType(), name, 1);
            if (m != null)
                Run(m, target, new[] { arg });
        }

        /// <summary>A method called by name with an optional value, as SendMessage and Invoke do.</summary>
        internal static object Invoke(MonoBehaviour target, string name, object value)
        {
            bool found;
            return Invoke(target, name, value, out found);
        }

        private static object Invoke(MonoBehaviour target, string name, object value, out bool found)
        {
            Type type = target.GetType();
            MethodInfo m = value != null ? Find(type, name, 1) ?? Find(type, name, 0) : Find(type, name, 0) ?? Find(type, name, 1);
            found = m != null;
            if (m == null)
                return null;
            return Run(m, target, m.GetParameters().Length == 0 ? null : new[] { value });
        }

        internal static void Send(IEnumerable<GameObject> targets, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in new List<GameObject>(targets))
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                {
                    bool found;
                    Invoke(mb, name, value, out found);
                    received |= found;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- coroutines and timers ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.owner = owner;
            c.routine = routine;
            c.methodName = methodName;
            coroutines.Add(c);
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            c.steppedFrame = Time.frameCount;
            c.resumeAt = -1f;
            c.endOfFrame = false;
            c.waitingOn = null;
            c.operation = null;
            c.custom = null;
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || c.done)
            {
                c.done = true;
                return;
            }
            object y = c.routine.Current;
            if (y is WaitForSeconds)
                c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
            else if (y is WaitForEndOfFrame)
                c.endOfFrame = true;
            else if (y is Coroutine)
                c.waitingOn = (Coroutine)y;
            else if (y is AsyncOperation)
                c.operation = (AsyncOperation)y;
            else if (y is CustomYieldInstruction)
                c.custom = ((IEnumerator)y).MoveNext() ? (IEnumerator)y : null; // first asked at the yield, as Unity does
            else if (y is IEnumerator)
                c.waitingOn = StartCoroutine(c.owner, (IEnumerator)y, null);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines)
                if (ReferenceEquals(c.owner, owner) && match(c))
                    c.done = true;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in new List<Coroutine>(coroutines))
            {
                if (c.done)
                    continue;
                if (endOfFrame ? c.endOfFrame : c.Ready)
                    Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void AddTimer(MonoBehaviour owner, string method, float time, float repeat)
        {
            Timer t = new Timer();
            t.owner = owner;
            t.method = method;
            t.at = Time.time + time;
            t.repeat = repeat;
            timers.Add(t);
        }

        private static void RunTimers()
        {
            foreach (Timer t in new List<Timer>(timers))
            {
                if (Time.time < t.at || !timers.Contains(t))
                    continue;
                if (t.repeat > 0f)
                    t.at += t.repeat;
                else
                    timers.Remove(t);
                Invoke(t.owner, t.method, null);
            }
        }

        // ---- scene loading ----

        internal static AsyncOperation QueueLoad(string name, LoadSceneMode mode, bool unload, int delay)
        {
            PendingLoad p = new PendingLoad();
            p.name = name;
            p.mode = mode;
            p.unload = unload;
            p.minFrame = Time.frameCount + delay;
            p.operation = new AsyncOperation();
            pendingLoads.Add(p);
            return p.operation;
        }

        private static void RunLoads()
        {
            foreach (PendingLoad p in new List<PendingLoad>(pendingLoads))
            {
                if (Time.frameCount < p.minFrame)
                    continue;
                pendingLoads.Remove(p);
                if (p.unload)
                    Unload(scenes.Find(s => s.name == p.name));
                else
                    Load(p.name, p.mode);
                p.operation.Complete();
            }
        }

        internal static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (SceneData old in new List<SceneData>(scenes))
                    Unload(old);
            SceneData scene = new SceneData(name);
            scenes.Add(scene);
            if (mode == LoadSceneMode.Single || activeScene == null)
                activeScene = scene;
            Action build;
            if (builders.TryGetValue(name, out build))
                Build(scene, build);
            else
                Debug.LogWarning("Scene '" + name + "' has no builder registered with the host: it loads empty.");
            SceneManager.RaiseLoaded(new Scene(scene), mode);
        }

        private static void Unload(SceneData scene)
        {
            if (scene == null)
                return;
            foreach (GameObject root in new List<GameObject>(scene.roots))
                DestroyNow(root);
            scenes.Remove(scene);
            scene.loaded = false;
            if (activeScene == scene)
                activeScene = scenes.Count > 0 ? scenes[0] : null;
            SceneManager.RaiseUnloaded(new Scene(scene));
        }

        // ---- the frame ----

        internal static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.NextFrame();
            foreach (Behaviour b in new List<Behaviour>(behaviours))
            {
                MonoBehaviour mb = b as MonoBehaviour;
                if (mb == null || mb.started || !mb.awakened || mb.destroyed || !mb.isActiveAndEnabled)
                    continue;
                mb.started = true;
                IEnumerator routine = Call(mb, "Start") as IEnumerator;
                if (routine != null)
                    StartCoroutine(mb, routine, null);
            }
            Physics.UpdateTriggers();
            Each("Update");
            RunCoroutines(false);
            RunTimers();
            foreach (Behaviour b in new List<Behaviour>(behaviours))
                if (!(b is MonoBehaviour) && !b.destroyed && b.isActiveAndEnabled)
                    b.EngineTick();
            Each("LateUpdate");
            RunCoroutines(true);
            // Destroy requests are carried out only after the end-of-frame coroutines have run, so
            // those coroutines still see this frame's doomed objects; Unity destroys them before
            // rendering, ahead of WaitForEndOfFrame.
            List<Object> doomed = new List<Object>(pendingDestroy);
            pendingDestroy.Clear();
            foreach (Object o in doomed)
                DestroyNow(o);
            RunLoads();
        }

        private static void Each(string message)
        {
            foreach (Behaviour b in new List<Behaviour>(behaviours))
            {
                MonoBehaviour mb = b as MonoBehaviour;
                if (mb != null && mb.started && !mb.destroyed && mb.isActiveAndEnabled)
                    Call(mb, message);
            }
        }
    }
}
