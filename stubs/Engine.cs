// Stand-in for Unity's player loop (UnityEngine): the running scene, its messages and one frame at a time.
// The host calls Frame() for each frame and registers the scene builders with SceneManager.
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
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, string method, double time)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
        static GameObject hovered;
        static bool building;

        /// <summary>Every object of the running scene, each parent before its children, in creation order.</summary>
        public static IEnumerable<GameObject> All() => roots.ToList().SelectMany(Tree);

        /// <summary>The components of type T on the running scene's active objects.</summary>
        internal static IEnumerable<T> Active<T>() => All().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>());

        static IEnumerable<GameObject> Tree(GameObject go) => go.transform.children.ToList().SelectMany(c => Tree(c.gameObject)).Prepend(go);

        static bool Running(Component c) => !c.destroyed && c.gameObject.activeInHierarchy && (c is not Behaviour b || b.enabled);

        public static void Frame()
        {
            Time.Advance();
            var live = Active<Component>().ToList();
            foreach (var c in live)
                if (c.awoken && !c.started && Running(c)) { c.started = true; Send(c, "Start"); }
            foreach (var c in live)
                if (c.started && Running(c)) Send(c, "Update");
            // A coroutine ends here once its owner script is disabled, as well as when its object
            // is deactivated or destroyed; Unity stops coroutines on deactivation but keeps them
            // running when only the script is disabled.
            foreach (var co in coroutines.ToList())
                if (!Running(co.owner)) coroutines.Remove(co);
                else if (co.steppedFrame < Time.frameCount && Time.timeAsDouble >= co.resumeTime) Step(co);
            foreach (var invoke in invokes.ToList().Where(i => Time.timeAsDouble >= i.time))
            {
                invokes.Remove(invoke);
                if (invoke.owner != null) Send(invoke.owner, invoke.method);
            }
            DG.Tweening.DOTween.Step(Time.deltaTime);
            Hover();
            Triggers();
            Input.EndFrame();
            foreach (var go in destroyQueue.ToList()) DestroyNow(go);
            destroyQueue.Clear();
            LoadPendingScene();
        }

        /// <summary>Replaces the running scene with the one SceneManager.LoadScene asked for, if any.</summary>
        public static void LoadPendingScene()
        {
            if (SceneManager.pending is not int index) return;
            SceneManager.pending = null;
            Unload();
            building = true;
            try { SceneManager.builders[index](); }
            finally { building = false; }
            foreach (var go in All())
                foreach (var c in go.components.ToList())
                    if (!c.awoken && go.activeInHierarchy) Activate(c);
        }

        /// <summary>Destroys every object of the running scene and forgets its input: a new run.</summary>
        public static void Reset()
        {
            Unload();
            Input.Reset();
            SceneManager.pending = null;
        }

        static void Unload()
        {
            foreach (var go in roots.ToList()) DestroyNow(go);
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            overlaps.Clear();
            hovered = null;
            DG.Tweening.DOTween.KillAll();
        }

        static void Hover()
        {
            var cam = Camera.main;
            GameObject over = cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out var hit) ? hit.collider.gameObject : null;
            if (ReferenceEquals(over, hovered)) return;
            if (hovered != null) SendAll(hovered, "OnMouseExit");
            hovered = over;
            if (over != null) SendAll(over, "OnMouseEnter");
        }

        /// <summary>
        /// Only SphereColliders are tested, by centre distance against the sum of radii, ignoring
        /// scale and layers; only OnTriggerEnter is sent, never OnTriggerStay or OnTriggerExit, and
        /// no Rigidbody is needed, unlike Unity, which raises trigger messages only when one of the
        /// pair has a Rigidbody.
        /// </summary>
        static void Triggers()
        {
            var colliders = Active<SphereCollider>().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    SphereCollider a = colliders[i], b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (overlaps.Contains((a, b)) || overlaps.Contains((b, a))) continue;
                    SendAll(a.gameObject, "OnTriggerEnter", b);
                    SendAll(b.gameObject, "OnTriggerEnter", a);
                }
            overlaps = now;
        }

        /// <summary>
        /// No OnDestroy message is sent, unlike Unity, which calls it on the components of objects
        /// that were once active.
        /// </summary>
        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) ActivationChanged(go, false);
            if (go.transform.parent == null) roots.Remove(go); else go.transform.parent.children.Remove(go.transform);
            foreach (var g in Tree(go))
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
        }

        internal static void Activate(Component c)
        {
            if (building) return;
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (Running(c)) Send(c, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (building) return;
            foreach (var c in go.components.ToList())
                if (active) Activate(c);
                else if (c.awoken && (c is not Behaviour b || b.enabled)) Send(c, "OnDisable");
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, active);
        }

        static void SendAll(GameObject go, string message, params object[] args)
        {
            foreach (var c in go.components.OfType<MonoBehaviour>().ToList()) Send(c, message, args);
        }

        /// <summary>Calls the method of that name whatever its access, as Unity's messages do; a fault is logged, not thrown.</summary>
        internal static void Send(Component c, string message, params object[] args)
        {
            var key = (c.GetType(), message, args.Length);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var t = c.GetType(); method == null && t != null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                messages[key] = method;
            }
            try { method?.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogError($"{e.InnerException} in {c}.{message}"); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        /// <summary>
        /// Only WaitForSeconds delays a coroutine; any other yielded value, another coroutine
        /// included, resumes it on the next frame, whereas Unity waits for a yielded coroutine to
        /// finish.
        /// </summary>
        static void Step(Coroutine co)
        {
            co.steppedFrame = Time.frameCount;
            if (!co.routine.MoveNext()) { coroutines.Remove(co); return; }
            co.resumeTime = Time.timeAsDouble + (co.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        /// <summary>Copies the whole hierarchy of a GameObject or a component's object, with the public and
        /// [SerializeField] fields of each component; references into the source hierarchy lead to the copy.</summary>
        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = building;
            building = true;
            var root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            root.transform.SetParent(parent, false);
            if (position is Vector3 p) root.transform.position = p;
            if (rotation is Quaternion r) root.transform.rotation = r;
            foreach (var (from, to) in map)
                if (from is Component c && c is not Transform) CopyFields(c, (Component)to, map);
            building = wasBuilding;
            if (root.activeInHierarchy) ActivationChanged(root, true);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { layer = source.layer, activeSelf = source.activeSelf };
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components.Where(c => c is not Transform))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        f.SetValue(to, Remap(f.GetValue(from), map));
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        /// <summary>
        /// Values other than Objects and Object arrays, such as lists or serializable classes, are
        /// shared between original and copy, unlike Unity's Instantiate, which copies them.
        /// </summary>
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            if (value is not Object[] array) return value;
            var result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
            for (int i = 0; i < array.Length; i++) result.SetValue(Remap(array[i], map), i);
            return result;
        }
    }
}
