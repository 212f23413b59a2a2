// Stand-in for the Unity engine: its player loop. Virtual time, the messages it sends by name (Awake,
// OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause, OnApplicationQuit),
// coroutines, Invoke, Destroy at the end of the frame, Instantiate and scene loading. The host and the
// tests drive it through StandIn.Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Runtime
    {
        internal static double time, unscaledTime, realtime;
        internal static float deltaTime, unscaledDeltaTime, timeScale = 1f, frameStep = 1f / 30f;
        internal static int frame;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<InvokeItem> invokes = new List<InvokeItem>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly List<GameObject> deferred = new List<GameObject>();
        static readonly List<KeyValuePair<double, Action>> scheduled = new List<KeyValuePair<double, Action>>();
        static readonly List<KeyValuePair<double, Action>> realtimeScheduled = new List<KeyValuePair<double, Action>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int deferDepth;

        /// <summary>Raised once a frame after Update, for the libraries that tick with the engine.</summary>
        internal static event Action Updated;

        class InvokeItem
        {
            public MonoBehaviour target;
            public string method;
            public double at;
            public float repeat;
        }

        internal static void Reset()
        {
            // The app closes: every live behaviour is destroyed, and hears of it, as at quit.
            foreach (MonoBehaviour mb in live.ToArray()) if (!mb.destroyed && mb.awoken) Send(mb, "OnDestroy");
            foreach (GameObject go in objects.ToArray()) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear(); live.Clear(); running.Clear(); invokes.Clear(); destroyQueue.Clear(); deferred.Clear(); scheduled.Clear(); realtimeScheduled.Clear();
            deferDepth = 0;
            time = unscaledTime = realtime = 0;
            deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
            frame = 0;
            Updated = null;
            SceneData.Reset();
        }

        // ---- objects ----

        internal static void Created(GameObject go)
        {
            objects.Add(go);
            go.MoveToScene(TargetScene());
        }

        internal static void Removed(GameObject go) { objects.Remove(go); }

        internal static IEnumerable<GameObject> LiveObjects() { return objects.ToArray(); }

        internal static SceneData TargetScene() { return SceneData.loading ?? SceneData.active; }

        internal static void BeginDefer() { deferDepth++; }

        /// <summary>A scene or prefab is being built: what is set now is set as in the editor.</summary>
        internal static bool Building { get { return deferDepth > 0; } }

        internal static void EndDefer()
        {
            if (--deferDepth > 0) return;
            GameObject[] list = deferred.ToArray();
            deferred.Clear();
            foreach (GameObject go in list)
                if (!go.destroyed && go.activeInHierarchy) Activate(go);
        }

        internal static void Activate(GameObject go)
        {
            if (deferDepth > 0) { deferred.Add(go); return; }
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    live.Add(mb);
                    Send(mb, "Awake");
                    if (!go.activeInHierarchy) return;
                }
                if (mb.enabledFlag && !mb.enabledState && !mb.destroyed)
                {
                    mb.enabledState = true;
                    Send(mb, "OnEnable");
                    if (!go.activeInHierarchy) return;
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        internal static List<MonoBehaviour> ActiveBehaviours(GameObject go)
        {
            var list = new List<MonoBehaviour>();
            if (go.activeInHierarchy) foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true)) if (mb.enabledState) list.Add(mb);
            return list;
        }

        internal static void Deactivate(List<MonoBehaviour> wasActive)
        {
            foreach (MonoBehaviour mb in wasActive)
            {
                if (!mb.enabledState || mb.gameObject.activeInHierarchy) continue;
                mb.enabledState = false;
                Send(mb, "OnDisable");
                StopCoroutines(mb);
            }
        }

        internal static void Reparented(GameObject go, List<MonoBehaviour> wasActive)
        {
            Deactivate(wasActive);
            if (go.activeInHierarchy) Activate(go);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.gameObject.activeInHierarchy || !mb.awoken) return;
            if (mb.enabledFlag && !mb.enabledState) { mb.enabledState = true; Send(mb, "OnEnable"); }
            else if (!mb.enabledFlag && mb.enabledState) { mb.enabledState = false; Send(mb, "OnDisable"); }
        }

        /// <summary>Runs the action once the given seconds of game time have passed.</summary>
        internal static void Schedule(float delay, Action action) { scheduled.Add(new KeyValuePair<double, Action>(time + delay, action)); }

        /// <summary>Runs the action once the given seconds of real time have passed, as an outside service answers.</summary>
        internal static void ScheduleRealtime(float delay, Action action) { realtimeScheduled.Add(new KeyValuePair<double, Action>(realtime + delay, action)); }

        internal static void QueueDestroy(Object obj, float delay) { destroyQueue.Add(new KeyValuePair<Object, double>(obj, time + delay)); }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int argCount = -1)
        {
            string key = type.FullName + "." + name + "/" + argCount;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && (argCount < 0 || m.GetParameters().Length == argCount)) { found = m; break; }
            methods[key] = found;
            return found;
        }

        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, args.Length);
            if (m == null && args.Length > 0) m = FindMethod(mb.GetType(), message, 0);
            if (m == null) return;
            object result;
            try { result = m.Invoke(m.IsStatic ? null : mb, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return; }
            if (result is IEnumerator routine && !mb.destroyed && mb.gameObject.activeInHierarchy) StartCoroutine(mb, routine, message);
        }

        internal static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in live.ToArray())
                if (!mb.destroyed && mb.awoken && mb.gameObject.activeInHierarchy) Send(mb, message, args);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine { root = routine, owner = owner, methodName = methodName, lastFrame = frame };
            co.stack.Push(routine);
            owner.coroutines.Add(co);
            Advance(co);
            if (!co.done) running.Add(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.waiting = null;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.Stop(); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.Stop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                co.waiting = current;
                if (current is WaitForSeconds ws) co.waitUntil = time + ws.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            object w = co.waiting;
            if (w == null) return true;
            if (w is WaitForSeconds) return time >= co.waitUntil;
            if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
            if (w is AsyncOperation op) return op.isDone;
            if (w is Coroutine other) return other.done;
            if (w is WaitForEndOfFrame) return false;
            return true;
        }

        internal static void StopCoroutines(MonoBehaviour mb) { foreach (Coroutine c in mb.coroutines.ToArray()) c.Stop(); }

        internal static void StopAll(MonoBehaviour mb)
        {
            StopCoroutines(mb);
            invokes.RemoveAll(i => i.target == (object)mb);
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (!co.done && (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)) co.Stop();
                if (co.done) { running.Remove(co); continue; }
                if (endOfFrame != co.waiting is WaitForEndOfFrame) continue;
                if (!endOfFrame && (co.lastFrame == frame || !Ready(co))) continue;
                co.lastFrame = frame;
                Advance(co);
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float repeat)
        {
            invokes.Add(new InvokeItem { target = mb, method = method, at = time + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(i => i.target == (object)mb && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return invokes.Exists(i => i.target == (object)mb && i.method == method);
        }

        static void RunInvokes()
        {
            foreach (InvokeItem item in invokes.ToArray())
            {
                if (!invokes.Contains(item) || time < item.at) continue;
                if (item.repeat > 0f) item.at += item.repeat; else invokes.Remove(item);
                if (!item.target.destroyed) Send(item.target, item.method);
            }
        }

        // ---- the frame ----

        static void RunDue(List<KeyValuePair<double, Action>> actions, double now)
        {
            foreach (KeyValuePair<double, Action> item in actions.ToArray())
            {
                if (item.Key > now) continue;
                actions.Remove(item);
                try { item.Value(); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static void Frame()
        {
            frame++;
            unscaledDeltaTime = frameStep;
            deltaTime = frameStep * timeScale;
            time += deltaTime;
            unscaledTime += frameStep;
            realtime += frameStep;

            SceneData.ProcessLoads();

            foreach (MonoBehaviour mb in live.ToArray())
                if (!mb.destroyed && mb.enabledState && !mb.started) { mb.started = true; Send(mb, "Start"); }
            foreach (MonoBehaviour mb in live.ToArray())
                if (!mb.destroyed && mb.enabledState && mb.started) Send(mb, "Update");
            if (Updated != null) Updated();
            RunDue(scheduled, time);
            RunDue(realtimeScheduled, realtime);
            RunInvokes();
            ResumeCoroutines(false);
            foreach (MonoBehaviour mb in live.ToArray())
                if (!mb.destroyed && mb.enabledState && mb.started) Send(mb, "LateUpdate");
            foreach (MonoBehaviour mb in live.ToArray())
                if (!mb.destroyed && mb.enabledState && mb.started) Send(mb, "OnGUI");
            GUI.pressed = null;
            ResumeCoroutines(true);

            foreach (KeyValuePair<Object, double> item in destroyQueue.ToArray())
            {
                if (item.Value > time) continue;
                destroyQueue.Remove(item);
                if (!Object.IsNull(item.Key)) item.Key.DestroyNow();
            }
            live.RemoveAll(mb => mb.destroyed);
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            BeginDefer();
            GameObject clone = CloneHierarchy(source, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            if (parent != null) clone.transform.SetParent(parent, worldPositionStays);
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            deferred.Add(clone);
            EndDefer();
            return map[original];
        }

        static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name);
            clone.activeFlag = source.activeFlag;
            clone.tag = source.tag;
            clone.layer = source.layer;
            map[source] = clone;
            map[source.transform] = clone.transform;
            Transform st = source.transform, ct = clone.transform;
            ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
            if (st is RectTransform sr && ct is RectTransform cr) { cr.pivot = sr.pivot; cr.sizeDelta = sr.sizeDelta; cr.anchorMin = sr.anchorMin; cr.anchorMax = sr.anchorMax; }
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = clone;
                if (c is Behaviour b) ((Behaviour)nc).enabledFlag = b.enabledFlag;
                clone.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.children)
            {
                GameObject cc = CloneHierarchy(child.gameObject, map);
                cc.MoveToScene(null);
                cc.transform.parentT = ct;
                ct.children.Add(cc.transform);
            }
            return clone;
        }

        /// <summary>
        /// As the engine's serializer does for a new component: serialized fields of serializable
        /// classes, arrays, lists and strings are never null.
        /// </summary>
        internal static void InitSerialized(object obj, int depth)
        {
            if (depth > 4) return;
            for (Type t = obj.GetType(); t != null && Array.IndexOf(engineBases, t) < 0 && t.Assembly != typeof(Runtime).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.GetValue(obj) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(obj, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(obj, Activator.CreateInstance(ft));
                    else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object value = Activator.CreateInstance(ft);
                        InitSerialized(value, depth + 1);
                        f.SetValue(obj, value);
                    }
                }
        }

        static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform) };

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && Array.IndexOf(engineBases, t) < 0; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engineField = t.Assembly == typeof(Runtime).Assembly;
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), true);
                    if (f.IsInitOnly || f.IsNotSerialized || !engineField && !serialized) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        /// <summary>
        /// Listeners added at run time are not copied to a clone. The persistent ones, wired in the
        /// editor, are: one on an object of the clone calls the clone's copy, any other the same object.
        /// </summary>
        static Type EventType(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t == typeof(Events.UnityEvent) || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Events.UnityEvent<>)) return t;
            return null;
        }

        static object CloneEvent(object value, Type eventType, Dictionary<Object, Object> map)
        {
            object copy = Activator.CreateInstance(value.GetType());
            FieldInfo listeners = eventType.GetField("listeners", BindingFlags.Instance | BindingFlags.NonPublic);
            FieldInfo persistent = eventType.GetField("persistent", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (Delegate d in (IList)persistent.GetValue(value))
            {
                if (!(d.Target is Object o)) continue;
                Object mapped;
                Delegate call = map.TryGetValue(o, out mapped) ? Delegate.CreateDelegate(d.GetType(), mapped, d.Method) : d;
                ((IList)listeners.GetValue(copy)).Add(call);
                ((IList)persistent.GetValue(copy)).Add(call);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
            Type eventType = value == null ? null : EventType(value.GetType());
            if (eventType != null) return CloneEvent(value, eventType, map);
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}
