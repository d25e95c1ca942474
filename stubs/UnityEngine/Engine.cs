// Stand-in for the Unity player loop: the host calls Engine.Frame() once per simulated frame of
// 1/60 s. It keeps the live objects, sends the lifecycle messages (found by name on public or
// private methods, as Unity does), runs fixed steps and physics, coroutines, invokes, tweens,
// deferred destroys and scene loads. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> s_Colliders = new List<Collider>();
        internal static readonly List<Rigidbody> s_Bodies = new List<Rigidbody>();
        internal static readonly List<Camera> s_Cameras = new List<Camera>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        static float s_FixedTime;
        static bool s_InEndOfFrame;

        /// <summary>Exceptions thrown by game code inside lifecycle calls; logged and kept, as Unity does.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Called after each frame's updates, before LateUpdate (DOTween ticks here).</summary>
        internal static event Action OnTweenUpdate;

        class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float NextTime, Repeat;
            public int Frame;
        }

        #region Registry

        internal static void RegisterObject(GameObject go) { s_Objects.Add(go); }

        internal static IEnumerable<GameObject> AllObjects() { return s_Objects.Where(g => !g.m_Destroyed); }

        /// <summary>The live objects without a parent, in creation order.</summary>
        public static IEnumerable<GameObject> Roots() { return AllObjects().Where(g => g.transform.parent == null).ToList(); }

        static void Register(Component c)
        {
            if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
            else if (c is Collider col) s_Colliders.Add(col);
            else if (c is Rigidbody rb) s_Bodies.Add(rb);
            else if (c is Camera cam) s_Cameras.Add(cam);
        }

        static void Unregister(Component c)
        {
            if (c is MonoBehaviour mb) s_Behaviours.Remove(mb);
            else if (c is Collider col) s_Colliders.Remove(col);
            else if (c is Rigidbody rb) s_Bodies.Remove(rb);
            else if (c is Camera cam) s_Cameras.Remove(cam);
        }

        internal static Component AddComponent(GameObject go, Type type, bool live)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in req.Types)
                    if (go.GetComponent(t) == null) AddComponent(go, t, live);

            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (!type.IsInstanceOfType(go.m_Transform)) ReplaceTransform(go, (Transform)Activator.CreateInstance(type));
                return go.m_Transform;
            }

            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (live)
            {
                Register(c);
                if (go.activeInHierarchy && c is MonoBehaviour mb) AwakeAndEnable(mb);
            }
            return c;
        }

        static void ReplaceTransform(GameObject go, Transform t)
        {
            var old = go.m_Transform;
            t.CopyFrom(old);
            t.m_GameObject = go;
            t.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = t;
            t.m_Children.AddRange(old.m_Children);
            foreach (var child in t.m_Children) child.m_Parent = t;
            go.m_Components[go.m_Components.IndexOf(old)] = t;
            go.m_Transform = t;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // Here a child or its component marks its root as kept, whereas Unity applies
            // DontDestroyOnLoad only to root objects and warns for a child.
            if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
        }

        #endregion

        #region Lifecycle

        static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.m_Children.ToArray())
                foreach (var g in Hierarchy(child.gameObject)) yield return g;
        }

        static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                CallMessage(mb, "Awake", null);
            }
            if (mb.m_Enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.m_OnEnableCalled = true;
                CallMessage(mb, "OnEnable", null);
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_OnEnableCalled) return;
            mb.m_OnEnableCalled = false;
            CallMessage(mb, "OnDisable", null);
        }

        internal static void OnActiveChanged(GameObject go, bool becameActive)
        {
            foreach (var g in Hierarchy(go))
            {
                if (g != go && !g.m_ActiveSelf) continue;
                if (becameActive != g.activeInHierarchy) continue;
                foreach (var mb in g.m_Components.OfType<MonoBehaviour>().ToArray())
                {
                    if (becameActive) AwakeAndEnable(mb);
                    else
                    {
                        Disable(mb);
                        StopAllCoroutines(mb);
                    }
                }
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || b.gameObject == null || b.gameObject.m_IsAsset || !b.gameObject.activeInHierarchy) return;
            if (mb.m_Enabled) AwakeAndEnable(mb);
            else Disable(mb);
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (s_Methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsAbstract);
                if (found != null) break;
            }
            s_Methods[key] = found;
            return found;
        }

        /// <summary>Calls a message method by name; returns whether the target has one.</summary>
        internal static bool CallMessage(object target, string name, object[] args)
        {
            var m = FindMethod(target.GetType(), name, args == null ? 0 : args.Length);
            if (m == null) return false;
            var result = Call(target, m, args);
            // A message method that returns an IEnumerator is run as a coroutine whatever the
            // message is, whereas Unity does this only for some messages, such as Start.
            if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
            return true;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        internal static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        static void Send(string message, object[] args, bool needsStarted)
        {
            foreach (var mb in s_Behaviours.ToArray())
            {
                if (mb.m_Destroyed || !mb.isActiveAndEnabled || (needsStarted && !mb.m_Started)) continue;
                CallMessage(mb, message, args);
            }
        }

        /// <summary>Sends OnApplicationFocus and OnApplicationPause to every live behaviour.</summary>
        public static void SendApplicationFocus(bool focus)
        {
            if (focus)
            {
                Send("OnApplicationPause", new object[] { false }, false);
                Send("OnApplicationFocus", new object[] { true }, false);
            }
            else
            {
                Send("OnApplicationFocus", new object[] { false }, false);
                Send("OnApplicationPause", new object[] { true }, false);
            }
        }

        #endregion

        #region Frame

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Frame()
        {
            Time.Advance(FrameTime);

            while (s_FixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                s_FixedTime += Time.fixedDeltaTime;
                Time.s_InFixedStep = true;
                Send("FixedUpdate", null, true);
                Physics.Step(Time.fixedDeltaTime);
                Time.s_InFixedStep = false;
            }

            RunStarts();
            Send("Update", null, true);
            RunInvokes();
            RunCoroutines();
            OnTweenUpdate?.Invoke();
            Send("LateUpdate", null, true);
            // Only OnPreRender and OnPostRender are sent, and only to the objects of active
            // cameras; Unity's other render-time messages, such as OnGUI and OnRenderObject, never
            // run here.
            foreach (var cam in s_Cameras.ToArray())
            {
                if (!cam.isActiveAndEnabled) continue;
                cam.gameObject.SendMessage("OnPreRender", null, SendMessageOptions.DontRequireReceiver);
                cam.gameObject.SendMessage("OnPostRender", null, SendMessageOptions.DontRequireReceiver);
            }

            s_InEndOfFrame = true;
            RunCoroutines();
            s_InEndOfFrame = false;
            RunDestroys();
            Input.EndFrame();
            SceneManager.ProcessPendingLoad();
        }

        /// <summary>Runs frames until the given simulated seconds have passed.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0, n = Mathf.CeilToInt(seconds / FrameTime - 1e-3f); i < n; i++) Frame();
        }

        static void RunStarts()
        {
            while (true)
            {
                var pending = s_Behaviours.Where(b => !b.m_Started && b.m_Awoken && !b.m_Destroyed && b.isActiveAndEnabled).ToList();
                if (pending.Count == 0) return;
                foreach (var mb in pending)
                {
                    if (mb.m_Started || mb.m_Destroyed || !mb.isActiveAndEnabled) continue;
                    mb.m_Started = true;
                    CallMessage(mb, "Start", null);
                }
            }
        }

        /// <summary>Destroys every live object and clears the clock, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (var go in Roots()) DestroyNow(go);
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Colliders.Clear();
            s_Bodies.Clear();
            s_Cameras.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            Exceptions.Clear();
            s_FixedTime = 0;
            Time.Reset();
            Physics.Reset();
            SceneManager.Reset();
            OnReset?.Invoke();
        }

        /// <summary>Lets the other stand-ins (tweens, SDKs) clear their state on Reset.</summary>
        public static event Action OnReset;

        #endregion

        #region Destroy

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (Object.IsNull(obj)) return;
            s_Destroys.Add(new KeyValuePair<Object, float>(obj, t <= 0 ? float.MinValue : Time.time + t));
        }

        static void RunDestroys()
        {
            var due = s_Destroys.Where(d => d.Value <= Time.time).ToList();
            foreach (var d in due) s_Destroys.Remove(d);
            foreach (var d in due) DestroyNow(d.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                var all = Hierarchy(go).ToList();
                var behaviours = all.SelectMany(g => g.m_Components.OfType<MonoBehaviour>()).ToList();
                foreach (var mb in behaviours) Disable(mb);
                foreach (var mb in behaviours)
                    if (mb.m_Awoken && !mb.m_Destroyed) CallMessage(mb, "OnDestroy", null);
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                foreach (var g in all)
                {
                    foreach (var c in g.m_Components) Forget(c);
                    g.m_Destroyed = true;
                    s_Objects.Remove(g);
                }
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.m_Awoken) CallMessage(mb, "OnDestroy", null);
                }
                c.gameObject.m_Components.Remove(c);
                Forget(c);
            }
            else if (!(obj is Component))
            {
                obj.m_Destroyed = true;
            }
        }

        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            Unregister(c);
            if (c is MonoBehaviour mb)
            {
                StopAllCoroutines(mb);
                CancelInvoke(mb, null);
            }
        }

        #endregion

        #region Instantiate

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                Serialization.CopyFields(so, copy, new Dictionary<Object, Object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            // Unity's Instantiate returns a new copy of any Object, a material or texture too;
            // here those come back as the very same instance, so a change to the result changes
            // the original.
            if (!(original is GameObject) && !(original is Component))
            {
                // Plain assets (textures, materials) are shared.
                return original;
            }

            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var root = CloneObject(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component src && !(src is Transform))
                    Serialization.CopyFields(src, pair.Value, map);
            root.name = source.name + "(Clone)";
            if (source.transform.parent != null)
            {
                root.transform.m_LocalPosition = source.transform.position;
                root.transform.m_LocalRotation = source.transform.rotation;
            }

            var clones = Hierarchy(root).ToList();
            foreach (var g in clones)
            {
                g.m_IsAsset = false;
                s_Objects.Add(g);
                foreach (var c in g.m_Components) Register(c);
            }
            if (parent != null) root.transform.SetParent(parent, worldPositionStays);
            foreach (var g in clones)
            {
                if (g.m_Destroyed || !g.activeInHierarchy) continue;
                foreach (var mb in g.m_Components.OfType<MonoBehaviour>().ToArray())
                    if (!mb.m_Destroyed) AwakeAndEnable(mb);
            }
            return original is GameObject ? (Object)root : map[original];
        }

        static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, true) { tag = source.tag, layer = source.layer };
            go.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = go;
            foreach (var c in source.m_Components)
            {
                if (c.m_Destroyed) continue;
                Component copy;
                if (c is Transform t)
                {
                    if (!(t is RectTransform) || go.m_Transform is RectTransform) copy = go.m_Transform;
                    else
                    {
                        ReplaceTransform(go, new RectTransform());
                        copy = go.m_Transform;
                    }
                    ((Transform)copy).CopyFrom(t);
                }
                else
                {
                    copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.m_GameObject = go;
                    go.m_Components.Add(copy);
                }
                map[c] = copy;
            }
            foreach (var child in source.transform.m_Children)
            {
                var clone = CloneObject(child.gameObject, map);
                clone.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(clone.transform);
            }
            return go;
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { Owner = owner };
            co.Stack.Push(routine);
            if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because " + owner.name + " is inactive");
                co.Done = true;
                return co;
            }
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co == null) return;
            co.Done = true;
            s_Coroutines.Remove(co);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var co in s_Coroutines.Where(c => c.Owner == (object)owner).ToList()) StopCoroutine(co);
        }

        static void RunCoroutines()
        {
            foreach (var co in s_Coroutines.ToArray())
                if (!co.Done && Ready(co)) Step(co);
        }

        static bool Ready(Coroutine co)
        {
            var wait = co.Wait;
            if (wait is WaitForEndOfFrame) return s_InEndOfFrame;
            if (s_InEndOfFrame || Time.frameCount <= co.WaitFrame) return false;
            switch (wait)
            {
                case WaitForSeconds w: return Time.time >= co.WaitUntil - 1e-5f;
                case Coroutine c: return c.Done;
                default: return true;
            }
        }

        static void Step(Coroutine co)
        {
            while (!co.Done)
            {
                var top = co.Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    StopCoroutine(co);
                    return;
                }
                if (!more)
                {
                    co.Stack.Pop();
                    if (co.Stack.Count == 0)
                    {
                        StopCoroutine(co);
                        return;
                    }
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested && !(current is Coroutine))
                {
                    co.Stack.Push(nested);
                    continue;
                }
                co.Wait = current;
                co.WaitFrame = Time.frameCount;
                if (current is WaitForSeconds w) co.WaitUntil = Time.time + w.m_Seconds;
                return;
            }
        }

        #endregion

        #region Invoke

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, NextTime = Time.time + time, Repeat = repeat, Frame = Time.frameCount });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Invokes.Any(i => i.Owner == (object)owner && i.Method == method);
        }

        static void RunInvokes()
        {
            foreach (var entry in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(entry) || Time.frameCount <= entry.Frame || Time.time < entry.NextTime - 1e-5f) continue;
                if (entry.Repeat > 0) entry.NextTime += entry.Repeat;
                else s_Invokes.Remove(entry);
                if (!entry.Owner.m_Destroyed && !CallMessage(entry.Owner, entry.Method, null))
                    Debug.LogError("Trying to Invoke method: " + entry.Method + " couldn't be called.");
            }
        }

        #endregion
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Wait;
        internal int WaitFrame;
        internal float WaitUntil;
        internal bool Done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime;
        float m_Until = -1;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_Until < 0) m_Until = Time.realtimeSinceStartup + waitTime;
                return Time.realtimeSinceStartup < m_Until - 1e-5f;
            }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    public static class Time
    {
        static float s_DeltaTime;
        internal static bool s_InFixedStep;

        public static float time { get; private set; }
        public static float deltaTime { get { return s_InFixedStep ? fixedDeltaTime : s_DeltaTime; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        /// <summary>
        /// Fixed at 0.02 and read-only here, whereas in Unity fixedDeltaTime can be set.
        /// FixedUpdate therefore runs 50 times per simulated second, which is about 5 steps every 6
        /// frames of 1/60 s.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float fixedUnscaledDeltaTime { get { return 0.02f; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            s_DeltaTime = dt * timeScale;
            time += s_DeltaTime;
            unscaledTime += dt;
            // Here realtimeSinceStartup grows by the simulated frame time, not by wall-clock time
            // as in Unity. WaitForSecondsRealtime therefore ends after a count of frames: for
            // example, 1 s takes 60 calls to Frame, however long those calls take.
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            time = unscaledTime = realtimeSinceStartup = s_DeltaTime = unscaledDeltaTime = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
