// Stand-in for the Unity player loop (the Unity engine is not available here): the simulated clock, message calls,
// coroutines, Invoke, Destroy, Instantiate, scene building and reloading. The host (player, tests) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each simulated frame moves the clock on by this fixed 0.05 s, so Run(1) is 20 frames. In
        /// Unity the time between frames follows the real frame rate.
        /// </summary>
        internal const float Step = 0.05f;
        const int WireDepth = 3;
        const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Object> destroys = new List<Object>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> methodCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();
        static readonly Assembly stubs = typeof(Engine).Assembly;
        static bool building, sceneRequested;
        enum Phase { Between, Update, EndOfFrame }
        static Phase phase;
        internal static double time, unscaledTime;
        internal static int frameCount;
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysPressed = new HashSet<KeyCode>();

        public static Action SceneBuilder;
        public static List<Exception> Errors = new List<Exception>();
        public static bool QuitRequested;

        public static IReadOnlyList<GameObject> Roots
        {
            get { return objects.FindAll(o => !o.destroyed && !o.isPrefab && o.transform.parentTransform == null); }
        }

        public static string Path(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parentTransform; t != null; t = t.parentTransform)
                path = t.name + "/" + path;
            return path;
        }

        public static void PressKey(KeyCode key) { keysPressed.Add(key); }

        public static void Reset()
        {
            // The prefabs are assets, not scene objects: they outlive the scene.
            List<GameObject> assets = objects.FindAll(o => o.transform.root.gameObject.isPrefab);
            foreach (GameObject go in objects)
            {
                if (assets.Contains(go))
                    continue;
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            objects.Clear();
            objects.AddRange(assets);
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            Holoville.HOTween.HOTween.tweens.Clear();
            Errors.Clear();
            keysDown.Clear();
            keysPressed.Clear();
            QuitRequested = building = sceneRequested = false;
            phase = Phase.Between;
            time = unscaledTime = 0;
            frameCount = 0;
            Random.Reset();
        }

        static readonly HashSet<GameObject> oldRoots = new HashSet<GameObject>();

        public static void BeginScene()
        {
            building = true;
            oldRoots.Clear();
            oldRoots.UnionWith(Roots);
        }

        // Wires the roots built since BeginScene, then Awake and OnEnable as the loading of a scene does.
        public static void EndScene()
        {
            foreach (GameObject root in Roots)
                if (!oldRoots.Contains(root))
                    Wire(root);
            oldRoots.Clear();
            building = false;
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && !mb.awoken && mb.gameObject.activeInHierarchy)
                {
                    mb.awoken = true;
                    Message(mb, "Awake");
                }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.awoken && !mb.enabledState && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    mb.enabledState = true;
                    Message(mb, "OnEnable");
                }
        }

        public static GameObject CreatePrefab(string name)
        {
            GameObject go = new GameObject(name);
            go.isPrefab = true;
            return go;
        }

        public static void Run(float seconds)
        {
            double end = time + seconds - 1e-6;
            do
                Frame();
            while (time < end && !QuitRequested);
        }

        public static void Frame()
        {
            frameCount++;
            // Scaled and unscaled time always advance together because no time scale is applied
            // here, whereas Unity's Time.timeScale changes how fast the scaled clock runs.
            time += Step;
            unscaledTime += Step;
            keysDown = keysPressed;
            keysPressed = new HashSet<KeyCode>();

            // Only Start, Update and LateUpdate are sent during a frame. This loop never calls
            // FixedUpdate, OnGUI or Unity's other per-frame messages.
            phase = Phase.Update;
            MonoBehaviour[] all = behaviours.ToArray();
            foreach (MonoBehaviour mb in all)
                if (!mb.destroyed && mb.enabledState && !mb.started)
                {
                    mb.started = true;
                    if (Message(mb, "Start") is IEnumerator routine)
                        StartCoroutine(mb, routine);
                }
            // As in Unity, one enabled during the pass gets its first Update in the next frame.
            MonoBehaviour[] updating = Array.FindAll(all, mb => !mb.destroyed && mb.enabledState && mb.started);
            foreach (MonoBehaviour mb in updating)
                if (!mb.destroyed && mb.enabledState)
                    Message(mb, "Update");
            RunCoroutines(false);
            RunInvokes();
            Holoville.HOTween.HOTween.Update(Step);
            foreach (MonoBehaviour mb in all)
                if (!mb.destroyed && mb.enabledState && mb.started)
                    Message(mb, "LateUpdate");
            phase = Phase.EndOfFrame;
            RunCoroutines(true);
            phase = Phase.Between;

            Object[] due = destroys.ToArray();
            destroys.Clear();
            foreach (Object obj in due)
                DestroyNow(obj);
            behaviours.RemoveAll(b => b.destroyed);
            if (sceneRequested)
            {
                sceneRequested = false;
                foreach (GameObject root in Roots)
                    if (!root.dontDestroy)
                        DestroyNow(root);
                behaviours.RemoveAll(b => b.destroyed);
                SceneBuilder?.Invoke();
            }
        }

        internal static void RequestScene() { sceneRequested = true; }

        // ---- messages ----

        static MethodInfo[] Methods(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            if (!methodCache.TryGetValue(key, out MethodInfo[] found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && list.Count == 0; t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(AllInstance))
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                            list.Add(m);
                list.Sort((a, b) => a.GetParameters().Length - b.GetParameters().Length);
                methodCache[key] = found = list.ToArray();
            }
            return found;
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            Debug.LogException(e);
        }

        internal static object Message(MonoBehaviour mb, string name)
        {
            foreach (MethodInfo m in Methods(mb.GetType(), name))
                if (m.GetParameters().Length == 0)
                    return Call(mb, m, null);
            return null;
        }

        static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (Exception e)
            {
                Report(e);
                return null;
            }
        }

        // The method of that name (one parameter taking value, or none), as SendMessage/Invoke/StartCoroutine(string) find it.
        internal static object CallMethod(MonoBehaviour mb, string name, object value, out bool found)
        {
            MethodInfo[] methods = Methods(mb.GetType(), name);
            found = methods.Length > 0;
            if (!found)
                return null;
            MethodInfo m = methods[methods.Length - 1];
            if (m.GetParameters().Length == 0 || (value == null && methods[0].GetParameters().Length == 0))
                return Call(mb, methods[0], null);
            return Call(mb, m, new[] { value });
        }

        internal static bool Send(GameObject go, string name, object value)
        {
            if (go.destroyed || !go.activeInHierarchy)
                return false;
            bool received = false;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    CallMethod(mb, name, value, out bool found);
                    received |= found;
                }
            return received;
        }

        // Brings the components of go's subtree (or only one component) up to date with their activation: Awake, OnEnable, OnDisable.
        internal static void Activate(GameObject go, Component only = null)
        {
            if (building)
                return;
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            if (only != null)
            {
                if (only is MonoBehaviour one)
                    list.Add(one);
            }
            else
                CollectBehaviours(go.transform, list);
            foreach (MonoBehaviour mb in list)
            {
                if (mb.destroyed)
                    continue;
                if (!mb.awoken && mb.gameObject.activeInHierarchy)
                {
                    mb.awoken = true;
                    Message(mb, "Awake");
                }
                bool live = !mb.destroyed && mb.gameObject.activeInHierarchy;
                bool enable = live && mb.awoken && mb.enabled;
                if (enable != mb.enabledState && !mb.destroyed)
                {
                    mb.enabledState = enable;
                    Message(mb, enable ? "OnEnable" : "OnDisable");
                }
                if (!live)
                    StopCoroutines(mb, c => true);
            }
        }

        static void CollectBehaviours(Transform t, List<MonoBehaviour> list)
        {
            foreach (Component c in t.gameObject.components)
                if (c is MonoBehaviour mb)
                    list.Add(mb);
            foreach (Transform child in t.children)
                CollectBehaviours(child, list);
        }

        internal static IEnumerable<Component> SceneComponents(Type type, bool includeInactive)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && !go.transform.root.gameObject.isPrefab && (includeInactive || go.activeInHierarchy))
                    foreach (Component c in go.GetComponents(type))
                        yield return c;
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName = null)
        {
            if (routine == null)
                return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            StepCoroutine(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (ReferenceEquals(c.owner, owner) && match(c))
                    FinishCoroutine(c);
        }

        static void FinishCoroutine(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        static void StepCoroutine(Coroutine c)
        {
            c.waitFor = null;
            c.endOfFrame = false;
            c.resumeTime = -1;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    FinishCoroutine(c);
                    return;
                }
                if (c.done)
                    return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                        FinishCoroutine(c);
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                // Any other yielded value, null included, resumes the coroutine on the next frame.
                // Unity gives some yield instructions, such as WaitForFixedUpdate, timing of their
                // own that this loop does not.
                c.resumeFrame = frameCount + 1;
                if (y is WaitForSeconds w)
                    c.resumeTime = time + w.seconds;
                else if (y is WaitForEndOfFrame)
                {
                    c.endOfFrame = true;
                    c.resumeFrame = phase == Phase.Update ? frameCount : frameCount + 1;
                }
                else if (y is Coroutine other)
                    c.waitFor = other;
                return;
            }
        }

        static bool Ready(Coroutine c, bool endPhase)
        {
            if (frameCount < c.resumeFrame || c.endOfFrame != endPhase)
                return false;
            if (c.waitFor != null)
                return c.waitFor.done;
            return time >= c.resumeTime - 1e-6;
        }

        static void RunCoroutines(bool endPhase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done)
                    continue;
                if (c.owner.destroyed)
                    FinishCoroutine(c);
                else if (Ready(c, endPhase))
                    StepCoroutine(c);
            }
        }

        internal sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float repeat;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = time + delay, repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry i in invokes.ToArray())
            {
                while (invokes.Contains(i) && i.due <= time + 1e-6)
                {
                    if (i.owner.destroyed)
                    {
                        invokes.Remove(i);
                        break;
                    }
                    if (i.repeat > 0)
                        i.due += i.repeat;
                    else
                        invokes.Remove(i);
                    CallMethod(i.owner, i.method, null, out bool found);
                    if (!found)
                        Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                }
            }
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj)
        {
            if (obj != null && !destroys.Exists(d => ReferenceEquals(d, obj)))
                destroys.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
                return;
            if (obj is GameObject go)
            {
                List<MonoBehaviour> list = new List<MonoBehaviour>();
                CollectBehaviours(go.transform, list);
                foreach (MonoBehaviour mb in list)
                    if (mb.enabledState && !mb.destroyed)
                    {
                        mb.enabledState = false;
                        Message(mb, "OnDisable");
                    }
                foreach (MonoBehaviour mb in list)
                    if (mb.awoken && !mb.destroyed)
                        Message(mb, "OnDestroy");
                go.transform.parentTransform?.children.Remove(go.transform);
                go.transform.parentTransform = null;
                MarkDestroyed(go.transform);
            }
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.enabledState)
                    {
                        mb.enabledState = false;
                        Message(mb, "OnDisable");
                    }
                    if (mb.awoken)
                        Message(mb, "OnDestroy");
                    StopCoroutines(mb, x => true);
                    invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
                }
                c.destroyed = true;
                c.gameObject.components.RemoveAll(x => ReferenceEquals(x, c));
            }
            else
                obj.destroyed = true;
        }

        static void MarkDestroyed(Transform t)
        {
            GameObject go = t.gameObject;
            go.destroyed = true;
            objects.RemoveAll(x => ReferenceEquals(x, go));
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, x => true);
                    invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
                }
            }
            foreach (Transform child in t.children)
                MarkDestroyed(child);
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component c)
                        CopyFields(c, pair.Value, map, 0);
                if (parent != null)
                    copy.transform.SetParent(parent, false);
            }
            finally
            {
                building = wasBuilding;
            }
            Activate(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.activeSelfFlag = source.activeSelfFlag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
                if (!(c is Transform) && !c.destroyed)
                    map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static bool Serialized(FieldInfo f)
        {
            return !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !f.IsLiteral && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = source.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(AllInstance))
                    if (Serialized(f) && Copyable(f.FieldType))
                        f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
        }

        // The kinds of values Unity serializes: plain values, engine objects, arrays and lists of them, [Serializable] classes.
        static bool Copyable(Type t)
        {
            // Any value type passes, so a struct is copied whole, with its unserialized fields,
            // even without [Serializable]. Unity serializes only [Serializable] custom structs,
            // and only their serialized fields.
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && Copyable(t.GetElementType());
            // Lists and arrays may nest here, so a List<List<int>> or an int[][] is copied,
            // although Unity does not serialize nested collections.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return Copyable(t.GetGenericArguments()[0]);
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null reference to a [Serializable] class stays null in the copy. Unity's
            // serializer gives such a field a new instance instead.
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (depth > 10)
                return null;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            object obj = value.GetType().GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(value.GetType(), true) : RuntimeHelpers.GetUninitializedObject(value.GetType());
            CopyFields(value, obj, map, depth + 1);
            return obj;
        }

        // ---- scene wiring ----

        public static void Wire(GameObject root) { Wire(root, 0); }

        /// <summary>
        /// Unity never fills unassigned fields by itself. This pass does so for the serialized
        /// fields of every component under root, inactive ones included, but only for fields
        /// declared in the game's own classes.
        /// </summary>
        static void Wire(GameObject root, int depth)
        {
            foreach (Component c in root.GetComponentsInChildren<Component>(true))
                if (!(c is Transform))
                    WireComponent(c, depth);
        }

        /// <summary>
        /// A still-null GameObject or Transform field, or one whose type is declared in the stubs
        /// assembly, gets a new child object named after the field. A null array or list field gets
        /// an empty one. Fields typed as the component's own class, or as an abstract or base
        /// engine type, are left null.
        /// </summary>
        static void WireComponent(Component c, int depth)
        {
            GameObject asset = c.transform.root.gameObject;
            for (Type t = c.GetType(); t != null && t.Assembly != stubs; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(AllInstance))
                {
                    Type ft = f.FieldType;
                    if (!Serialized(f))
                        continue;
                    object value = f.GetValue(c);
                    if (value is Object v ? v != null : value != null)
                        continue;
                    if (ft.IsArray || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
                    {
                        // The loader gives a serialized array or list no null: an empty one.
                        f.SetValue(c, ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft));
                        continue;
                    }
                    if (ft == typeof(GameObject))
                    {
                        f.SetValue(c, NewChild(c.transform, f.Name));
                        continue;
                    }
                    if (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour) || ft.IsInstanceOfType(c))
                        continue;
                    if (ft == typeof(Transform))
                    {
                        f.SetValue(c, NewChild(c.transform, f.Name).transform);
                        continue;
                    }
                    if (ft.Assembly == stubs)
                    {
                        f.SetValue(c, NewChild(c.transform, f.Name).AddComponent(ft));
                        continue;
                    }
                    // Worked case: a field whose type is a game component found exactly once in
                    // the prefab, or in the scene for a scene object, is set to that component.
                    // Found zero or several times, a new child holding a fresh one is made and
                    // wired in turn, up to three levels deep, after which the field stays null.
                    Component[] found = asset.isPrefab ? asset.GetComponentsInChildren(ft, true) : new List<Component>(SceneComponents(ft, true)).ToArray();
                    if (found.Length == 1)
                        f.SetValue(c, found[0]);
                    else if (depth < WireDepth)
                    {
                        GameObject child = NewChild(c.transform, f.Name);
                        f.SetValue(c, child.AddComponent(ft));
                        Wire(child, depth + 1);
                    }
                }
        }

        static GameObject NewChild(Transform parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent, false);
            return child;
        }
    }
}
