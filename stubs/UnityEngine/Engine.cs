// Stand-in for the engine's player loop: object registry, cloning, destroying, messages,
// coroutines, triggers, mouse events and scene loading. Nothing from src/ calls Engine directly;
// the host side is Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs a frame loop over registered objects and components: each Frame starts new scripts,
    /// sends trigger and mouse messages, calls Update, resumes coroutines, advances audio, carries
    /// out queued destroys, clears one-frame input and then loads any requested scene. Script
    /// methods are found by name through reflection and cached per type, name and argument count. A
    /// coroutine keeps a stack of nested enumerators and waits on whatever it last yielded. Clone
    /// copies an object tree first and its fields second, so that references inside the copy can be
    /// remapped to the new objects. All of this state is static, and Reset clears it.
    /// </summary>
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal int yieldFrame;
        internal float resumeAt;
        internal bool done;
    }

    internal static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly HashSet<long> touching = new HashSet<long>();
        static readonly Dictionary<Collider2D, long> colliderIds = new Dictionary<Collider2D, long>();
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static readonly List<string> lines = new List<string>();
        internal static bool echo = true;
        internal static int frame;
        internal static float scaledTime;
        static int pendingLoad = -1;
        static AsyncOperation pendingOp;
        static GameObject mouseTarget;
        static long nextColliderId;

        internal static void Line(string text)
        {
            lines.Add(text);
            if (echo) Console.WriteLine(text);
        }

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static void AllComponentsAdd(Component c) { components.Add(c); }
        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in objects.ToArray()) if (!go.destroyed && go.InScene) yield return go;
        }

        internal static void Reset()
        {
            objects.Clear(); components.Clear(); coroutines.Clear(); timedDestroys.Clear(); destroyQueue.Clear();
            touching.Clear(); colliderIds.Clear(); scenes.Clear(); lines.Clear();
            frame = 0; scaledTime = 0; pendingLoad = -1; pendingOp = null; mouseTarget = null;
            Input.keysDown.Clear(); Input.button = Input.buttonDown = Input.buttonUp = false;
            Input.touchList = new Touch[0]; Input.mousePosition = Vector3.zero;
            Time.timeScale = 1f; Time.deltaTime = 0f;
            Application.loadedLevel = 0; Application.loadedLevelName = "";
            Social.Active = null;
        }

        // ---- awake, messages ----
        internal static void AwakeComponent(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            if (c is MonoBehaviour) Invoke(c, "Awake", null, false);
        }
        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy || !go.InScene) return;
            foreach (Component c in go.components.ToArray()) AwakeComponent(c);
            foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            string key = type.FullName + "|" + name + "|" + args;
            MethodInfo found;
            if (!methodCache.TryGetValue(key, out found)) methodCache[key] = found = Lookup(type, name, args);
            return found;
        }
        static MethodInfo Lookup(Type t, string name, int args)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args) return m;
            return null;
        }
        static bool Invoke(Component c, string method, object arg, bool withArg)
        {
            MethodInfo m = FindMethod(c.GetType(), method, withArg ? 1 : 0);
            if (m == null && !withArg) m = FindMethod(c.GetType(), method, 1);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                // As the engine does: the exception is logged and the frame goes on.
                Line("Exception in " + c.GetType().Name + "." + method + ": " + e.InnerException);
            }
            return true;
        }
        internal static bool Send(GameObject go, string method, object arg, bool withArg, bool require)
        {
            if (!go.activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) any |= Invoke(c, method, arg, withArg);
            if (!any && require) Debug.LogError("SendMessage " + method + " has no receiver!");
            return any;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }
        static void Step(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Line("Exception in coroutine of " + co.owner.GetType().Name + ": " + e); co.done = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitingOn = y;
                co.yieldFrame = frame;
                if (y is WaitForSeconds w) co.resumeAt = scaledTime + w.seconds;
                return;
            }
            co.done = true;
        }
        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.waitingOn;
            if (endOfFrame) return w is WaitForEndOfFrame;
            if (w is WaitForEndOfFrame) return false;
            if (co.yieldFrame == frame) return false;
            if (w is WaitForSeconds) return scaledTime >= co.resumeAt;
            if (w is AsyncOperation op) return op.isDone;
            if (w is Coroutine other) return other.done;
            return true;
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co, endOfFrame)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (t > 0) { timedDestroys.Add(new KeyValuePair<Object, float>(obj, scaledTime + t)); return; }
            if (!obj.pendingDestroy) { obj.pendingDestroy = true; destroyQueue.Add(obj); }
        }
        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.transform.parentT?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }
        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c.awoken && c is MonoBehaviour) Invoke(c, "OnDestroy", null, false);
            c.destroyed = true;
            components.Remove(c);
            if (c is Collider2D col) colliderIds.Remove(col);
        }

        // ---- cloning ----
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("Instantiate needs a GameObject or Component");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            // Unlike the engine, where a clone keeps the original's active state, a clone of a
            // prefab is always made active here.
            if (source.isPrefab) copy.selfActive = true;
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            AwakeTree(copy);
            return original is Component oc ? map[oc] : copy;
        }
        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, true);
            go.tag = source.tag;
            go.selfActive = source.selfActive;
            map[source] = go;
            foreach (Component c in source.components)
            {
                if (c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                go.components.Add(n);
                components.Add(n);
                map[c] = n;
            }
            go.transform.CopyPlacement(source.transform);
            if (parent != null) { go.transform.parentT = parent; parent.children.Add(go.transform); }
            foreach (Transform child in source.transform.children)
                if (!child.destroyed) CopyTree(child.gameObject, go.transform, map);
            return go;
        }
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.Name == "started") continue;
                    if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }
        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
            if (value is Array a)
            {
                Array n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(CopyValue(n.GetValue(i), map), i);
                return n;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) n.Add(CopyValue(item, map));
                return n;
            }
            // The engine does not serialize dictionaries, so its clone's dictionary field keeps
            // its initializer value. Here the clone gets a new dictionary built from the
            // original's entries.
            if (value is IDictionary d) return Activator.CreateInstance(value.GetType(), d);
            // Other reference values, including plain serializable classes, are shared between the
            // original and the clone. The engine instead gives the clone its own copy of such a
            // class.
            return value;
        }

        /// <summary>A script's serialized fields as a scene holds them: strings "", arrays and lists empty.</summary>
        internal static void SerializedDefaults(Component c)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || f.GetValue(c) != null) continue;
                    if (f.FieldType == typeof(string)) f.SetValue(c, "");
                    else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
        }

        // ---- physics ----
        internal static IEnumerable<Collider2D> ActiveColliders()
        {
            foreach (Component c in components.ToArray())
                if (c is Collider2D col && col.enabled && !col.destroyed && col.gameObject.activeInHierarchy && col.gameObject.InScene)
                    yield return col;
        }
        internal static bool Contains(Collider2D c, Vector2 p)
        {
            Vector2 center = c.Center, s = c.Scale;
            if (c is BoxCollider2D b)
                return Mathf.Abs(p.x - center.x) <= b.size.x * s.x / 2 && Mathf.Abs(p.y - center.y) <= b.size.y * s.y / 2;
            if (c is CircleCollider2D ci) return Vector2.Distance(p, center) <= ci.radius * Math.Max(s.x, s.y);
            return false;
        }
        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D && b is BoxCollider2D) return Overlap(b, a);
            Vector2 ca = a.Center, cb = b.Center, sa = a.Scale, sb = b.Scale;
            if (a is BoxCollider2D ba)
            {
                float hx = ba.size.x * sa.x / 2, hy = ba.size.y * sa.y / 2;
                if (b is BoxCollider2D bb)
                    return Mathf.Abs(ca.x - cb.x) <= hx + bb.size.x * sb.x / 2 && Mathf.Abs(ca.y - cb.y) <= hy + bb.size.y * sb.y / 2;
                float r = ((CircleCollider2D)b).radius * Math.Max(sb.x, sb.y);
                float nx = Math.Max(ca.x - hx, Math.Min(cb.x, ca.x + hx)), ny = Math.Max(ca.y - hy, Math.Min(cb.y, ca.y + hy));
                return Vector2.Distance(new Vector2(nx, ny), cb) <= r;
            }
            float ra = ((CircleCollider2D)a).radius * Math.Max(sa.x, sa.y), rb = ((CircleCollider2D)b).radius * Math.Max(sb.x, sb.y);
            return Vector2.Distance(ca, cb) <= ra + rb;
        }
        static long Id(Collider2D c)
        {
            long id;
            if (!colliderIds.TryGetValue(c, out id)) colliderIds[c] = id = nextColliderId++;
            return id;
        }
        /// <summary>
        /// Runs once per frame over every pair of enabled colliders, whereas the engine steps
        /// physics on its fixed timestep. No Rigidbody2D or trigger flag is checked here, unlike
        /// the engine. OnTriggerExit2D is never sent: a pair that stops overlapping is only dropped
        /// from touching.
        /// </summary>
        static void Triggers()
        {
            List<Collider2D> cols = new List<Collider2D>(ActiveColliders());
            HashSet<long> now = new HashSet<long>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
                    long ia = Id(a), ib = Id(b);
                    long key = Math.Min(ia, ib) * 1000003L + Math.Max(ia, ib);
                    now.Add(key);
                    string msg = touching.Contains(key) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                    if (!a.destroyed && a.gameObject.activeInHierarchy) Send(a.gameObject, msg, b, true, false);
                    if (!b.destroyed && b.gameObject.activeInHierarchy) Send(b.gameObject, msg, a, true, false);
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        /// <summary>
        /// Only OnMouseDown, OnMouseDrag and OnMouseUp are sent, all of them to the object hit at
        /// press time. OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseUpAsButton, which the
        /// engine also sends, are never sent.
        /// </summary>
        static void Mouse()
        {
            if (Input.buttonDown)
            {
                Camera cam = Camera.main;
                mouseTarget = null;
                if (cam != null)
                {
                    RaycastHit2D hit = Physics2D.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                    if (hit.collider != null) mouseTarget = hit.collider.gameObject;
                }
                if (mouseTarget != null) Send(mouseTarget, "OnMouseDown", null, false, false);
            }
            else if (Input.button && mouseTarget != null) Send(mouseTarget, "OnMouseDrag", null, false, false);
            if (Input.buttonUp && mouseTarget != null)
            {
                Send(mouseTarget, "OnMouseUp", null, false, false);
                mouseTarget = null;
            }
        }

        // ---- scenes ----
        internal static int SceneIndex(string sceneName)
        {
            for (int i = 0; i < scenes.Count; i++) if (scenes[i].Key == sceneName) return i;
            throw new ArgumentException("Scene '" + sceneName + "' is not registered");
        }
        internal static void RequestLoad(int index, AsyncOperation op) { pendingLoad = index; pendingOp = op; }
        internal static void LoadNow(int index)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parentT == null && !go.keep && !go.isPrefab) DestroyNow(go);
            Application.loadedLevel = index;
            Application.loadedLevelName = scenes[index].Key;
            scenes[index].Value();
        }

        // ---- the frame ----
        internal static void Frame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            scaledTime += Time.deltaTime;
            // Objects made by a Start are started in the same frame, before any Update.
            for (bool any = true; any;)
            {
                any = false;
                foreach (Component c in components.ToArray())
                    if (c is MonoBehaviour mb && !mb.started && mb.enabled && !mb.destroyed && mb.gameObject.InScene && mb.gameObject.activeInHierarchy)
                    {
                        mb.started = any = true;
                        Invoke(mb, "Start", null, false);
                    }
            }
            Triggers();
            Mouse();
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy && mb.gameObject.InScene)
                    Invoke(mb, "Update", null, false);
            RunCoroutines(false);
            RunCoroutines(true);
            foreach (Component c in components.ToArray())
                if (c is AudioSource a) a.Advance(seconds);
            foreach (KeyValuePair<Object, float> d in timedDestroys.ToArray())
                if (scaledTime >= d.Value) { timedDestroys.Remove(d); Destroy(d.Key, 0); }
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            Input.keysDown.Clear();
            Input.buttonDown = Input.buttonUp = false;
            if (pendingLoad >= 0)
            {
                int index = pendingLoad;
                AsyncOperation op = pendingOp;
                pendingLoad = -1; pendingOp = null;
                LoadNow(index);
                if (op != null) op.isDone = true;
            }
        }
    }
}
