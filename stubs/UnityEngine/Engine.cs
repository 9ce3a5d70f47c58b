// Stand-in for the Unity engine: the player loop (messages, coroutines, Invoke, Destroy, scene loads),
// Instantiate, and the placeholders that stand for scenes and prefabs. The player stand-in and the tests
// drive it through Engine.Frame() and fill its tables.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Engine components that move on their own each frame (animation, particles, agents...).</summary>
    internal interface IEngineTick
    {
        void EngineTick();
    }

    public static class Engine
    {
        /// <summary>Components each placeholder carries: key is a prefab path or "Type.field".</summary>
        public static readonly Dictionary<string, string[]> PlaceholderComponents = new Dictionary<string, string[]>();
        /// <summary>"Type.field" keys whose placeholder is a prefab (an asset), not a child of the owner.</summary>
        public static readonly HashSet<string> PrefabFields = new HashSet<string>();
        /// <summary>"Type.field" -> length of an array or list field of objects (0 when not given).</summary>
        public static readonly Dictionary<string, int> ListLengths = new Dictionary<string, int>();
        /// <summary>Path prefix -> the asset type an untyped Resources.Load gives there (e.g. "Audios/" -> AudioClip).</summary>
        public static readonly Dictionary<string, string> AssetKinds = new Dictionary<string, string>();
        /// <summary>Scene names by build index.</summary>
        public static readonly List<string> SceneNames = new List<string>();
        /// <summary>Told of each prefab placeholder once built (its path or "Type.field" key), to add what the table gives.</summary>
        public static Action<string, GameObject> PlaceholderBuilt;
        /// <summary>Builds the root objects of the scene with that index.</summary>
        public static Action<int> SceneBuilder;
        /// <summary>Every exception that game code threw into the engine, in order.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static int buildingAsset;
        private static int building;
        private const int MaxPlaceholderDepth = 6;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Component> components = new List<Component>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        private static int pendingScene = -1;
        private static AsyncOperation pendingAsync;
        private static int pendingAsyncScene;
        internal static int loadedLevel;

        private class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
        }

        // ------------------------------------------------------------------ the frame
        /// <summary>Runs one frame of 1/30 s game time.</summary>
        public static void Frame()
        {
            // Frame itself never sends FixedUpdate. Unity's loop calls it on a fixed time step, so
            // code placed in FixedUpdate is not run by this loop.
            Time.Advance();
            Input.NextFrame();
            RunStarts();
            foreach (var b in Behaviours()) if (b.started) Message(b, "Update");
            RunInvokes();
            RunCoroutines();
            foreach (var c in components.ToArray())
            {
                var tick = c as IEngineTick;
                if (tick == null || c.destroyed || !c.go.activeInHierarchy) continue;
                var behaviour = c as Behaviour;
                if (behaviour != null && !behaviour.enabled) continue;
                try { tick.EngineTick(); } catch (Exception e) { Debug.LogException(e); }
            }
            foreach (var b in Behaviours()) if (b.started) Message(b, "LateUpdate");
            RunDestroys();
            RunSceneLoad();
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        /// <summary>Runs frames for that much game time.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / Time.FrameTime);
            for (int i = 0; i < frames && !Application.quitRequested; i++) Frame();
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (var c in components.ToArray())
            {
                var b = c as MonoBehaviour;
                if (b != null && b.enabledCalled && !b.destroyed) yield return b;
            }
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                bool any = false;
                foreach (var b in Behaviours())
                {
                    if (b.started || !b.enabledCalled) continue;
                    b.started = true;
                    any = true;
                    var routine = Message(b, "Start") as IEnumerator;
                    if (routine != null) StartCoroutine(b, routine, "Start");
                }
                if (!any) break;
            }
        }

        // ------------------------------------------------------------------ messages
        internal static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo found;
            if (methodCache.TryGetValue((type, name), out found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.GetParameters().Length > 1 || m.IsGenericMethod) continue;
                    if (found == null || m.GetParameters().Length == 0) found = m;
                }
            }
            methodCache[(type, name)] = found;
            return found;
        }

        private static object Call(object target, MethodInfo m, object value)
        {
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        private static object Message(Behaviour b, string name)
        {
            var m = FindMethod(b.GetType(), name);
            return m == null || m.GetParameters().Length != 0 ? null : Call(b, m, null);
        }

        internal static bool SendMessage(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy) return false;
            bool received = false;
            foreach (var c in go.components.ToArray())
            {
                var b = c as MonoBehaviour;
                if (b == null || b.destroyed) continue;
                var m = FindMethod(b.GetType(), name);
                if (m == null) continue;
                received = true;
                Call(b, m, value);
            }
            return received;
        }

        // ------------------------------------------------------------------ life cycle
        internal static void Register(GameObject go)
        {
            if (!go.isAsset) objects.Add(go);
        }

        internal static IEnumerable<GameObject> Objects()
        {
            foreach (var g in objects.ToArray()) if (!g.destroyed) yield return g;
        }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var g in Objects())
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) { yield return g; continue; }
                foreach (var c in g.components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.go.isAsset) return;
            components.Add(c);
            Refresh(c.go, false);
        }

        /// <summary>Sends Awake, OnEnable and OnDisable where a node's active or enabled state changed.</summary>
        internal static void Refresh(GameObject go, bool recursive)
        {
            if (building > 0 || go.isAsset || go.destroyed) return;
            foreach (var c in go.components.ToArray())
            {
                var b = c as Behaviour;
                if (b == null || b.destroyed) continue;
                if (go.activeInHierarchy && !b.awoken)
                {
                    b.awoken = true;
                    Message(b, "Awake");
                }
                bool on = go.activeInHierarchy && b.enabled && !b.destroyed;
                if (on && !b.enabledCalled)
                {
                    b.enabledCalled = true;
                    Message(b, "OnEnable");
                }
                else if (!on && b.enabledCalled)
                {
                    b.enabledCalled = false;
                    Message(b, "OnDisable");
                }
            }
            if (recursive)
                foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject, true);
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void RunDestroys()
        {
            foreach (var pair in destroyQueue.ToArray())
            {
                if (pair.Value > Time.time + 0.0001f) continue;
                destroyQueue.Remove(pair);
                if (pair.Key) DestroyNow(pair.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            var go = obj as GameObject;
            // A Transform passed here is left alone and nothing is logged, while Unity logs an
            // error saying a Transform component cannot be destroyed.
            var comp = obj as Component;
            if (go != null)
            {
                var tree = new List<GameObject>();
                Collect(go, tree);
                foreach (var g in tree)
                    foreach (var c in g.components.ToArray()) Disable(c as Behaviour);
                foreach (var g in tree)
                    foreach (var c in g.components.ToArray())
                    {
                        var b = c as Behaviour;
                        if (b != null && b.awoken && !b.destroyed) Message(b, "OnDestroy");
                    }
                foreach (var g in tree)
                {
                    foreach (var c in g.components) c.destroyed = true;
                    g.destroyed = true;
                }
                var parent = go.transform.parent;
                if (parent != null) parent.children.Remove(go.transform);
            }
            else if (comp != null && !(comp is Transform))
            {
                var b = comp as Behaviour;
                Disable(b);
                if (b != null && b.awoken) Message(b, "OnDestroy");
                comp.destroyed = true;
                comp.go.components.Remove(comp);
            }
            else if (comp == null)
            {
                obj.destroyed = true;
            }
        }

        private static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (var child in go.transform.children.ToArray()) Collect(child.gameObject, tree);
        }

        private static void Disable(Behaviour b)
        {
            if (b == null || b.destroyed || !b.enabledCalled) return;
            b.enabledCalled = false;
            Message(b, "OnDisable");
        }

        // ------------------------------------------------------------------ coroutines and Invoke
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        private static void Step(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0) { co.done = true; return; }
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!moved) { co.stack.Pop(); continue; }
                object current = top.Current;
                co.waitFor = null;
                co.resumeTime = 0;
                co.resumeFrame = Time.frameCount + 1;
                var nested = current as IEnumerator;
                if (nested != null) { co.stack.Push(nested); continue; }
                var wait = current as WaitForSeconds;
                if (wait != null) co.resumeTime = Time.time + wait.seconds;
                else if (current is Coroutine || current is AsyncOperation) co.waitFor = current;
                return;
            }
        }

        private static bool Ready(Coroutine co)
        {
            var other = co.waitFor as Coroutine;
            if (other != null) return other.done;
            var op = co.waitFor as AsyncOperation;
            if (op != null) return op.isDone;
            return Time.frameCount >= co.resumeFrame && Time.time >= co.resumeTime - 0.0001f;
        }

        private static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (var co in coroutines)
                if (ReferenceEquals(co.owner, owner) && co.methodName == methodName) co.done = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && i.method == method);
        }

        private static void RunInvokes()
        {
            foreach (var entry in invokes.ToArray())
            {
                if (!invokes.Contains(entry) || entry.time > Time.time + 0.0001f) continue;
                invokes.Remove(entry);
                if (!entry.owner) continue;
                var m = FindMethod(entry.owner.GetType(), entry.method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + entry.owner.GetType().Name + "." + entry.method + " couldn't be called.");
                else Call(entry.owner, m, null);
            }
        }

        // ------------------------------------------------------------------ scenes
        internal static void RequestScene(int index)
        {
            pendingScene = index;
        }

        internal static AsyncOperation RequestSceneAsync(int index)
        {
            pendingAsync = new AsyncOperation();
            pendingAsyncScene = index;
            return pendingAsync;
        }

        internal static int SceneIndex(string name)
        {
            int index = SceneNames.IndexOf(name);
            if (index < 0) Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            return index;
        }

        private static void RunSceneLoad()
        {
            if (pendingAsync != null)
            {
                var op = pendingAsync;
                // Progress rises by 0.1 each frame up to 0.9, and on the following frame the scene
                // loads and the operation completes. An async load therefore takes a fixed number
                // of frames whatever the scene, whereas in Unity progress follows the actual
                // loading work.
                if (op.progressValue < 0.9f) op.progressValue = Mathf.Min(0.9f, op.progressValue + 0.1f);
                else
                {
                    pendingAsync = null;
                    LoadScene(pendingAsyncScene);
                    op.progressValue = 1f;
                    op.done = true;
                }
            }
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
            }
        }

        /// <summary>Destroys every root kept by no DontDestroyOnLoad, then builds the scene's roots.</summary>
        public static void LoadScene(int index)
        {
            if (index < 0) return;
            foreach (var g in Objects())
                if (g.transform.parent == null && !g.dontDestroyOnLoad && !g.destroyed) DestroyNow(g);
            loadedLevel = index;
            // Each load writes a log line here, while Unity logs nothing when a scene loads.
            Debug.Log("Loaded scene " + index + (index < SceneNames.Count ? " " + SceneNames[index] : ""));
            if (SceneBuilder != null) SceneBuilder(index);
        }

        /// <summary>Destroys everything and forgets all queues: a new run in the same process (tests).</summary>
        public static void Reset()
        {
            foreach (var g in Objects()) if (g.transform.parent == null) DestroyNow(g);
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            pendingScene = -1;
            pendingAsync = null;
            Errors.Clear();
            Resources.ClearCache();
            Time.Reset();
            Application.quitRequested = false;
        }

        // ------------------------------------------------------------------ Instantiate
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var sourceComponent = original as Component;
            var source = original as GameObject ?? (sourceComponent != null ? sourceComponent.gameObject : null);
            if (source == null)
            {
                var asset = original.CloneAsset();
                asset.name = original.name + "(Clone)";
                return asset;
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            building++;
            try
            {
                copy = CloneNode(source, null, map);
                foreach (var pair in map)
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            finally { building--; }
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            Refresh(copy, true);
            return original is GameObject ? copy : map[original];
        }

        private static GameObject CloneNode(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name) { tag = source.tag };
            g.SetActiveRaw(source.activeSelf);
            map[source] = g;
            map[source.transform] = g.transform;
            if (parent != null) g.transform.SetParent(parent, false);
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            g.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = g;
                g.components.Add(copy);
                components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children.ToArray()) CloneNode(child.gameObject, g.transform, map);
            return g;
        }

        private static bool IsEngineType(Type t)
        {
            return t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name == "Plugins";
        }

        /// <summary>What Unity serializes: public or [SerializeField] instance fields of serializable types.</summary>
        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializableType(f.FieldType);
        }

        private static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // An array or list whose elements are themselves arrays or lists counts as serialized
            // here, though Unity does not serialize a collection nested directly in another.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            // Any type marked [Serializable] passes, so a Dictionary field counts as serialized
            // and is deep-copied on Instantiate here, while Unity never serializes dictionaries.
            return t.IsSerializable || IsEngineType(t) && t.IsValueType || t == typeof(AnimationCurve);
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            var behaviour = source as Behaviour;
            if (behaviour != null) ((Behaviour)target).SetEnabledRaw(behaviour.enabled);
            for (var t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                // Types from the engine or the Plugins assembly get every writable instance field
                // copied, private and non-serialized ones included. Unity's Instantiate copies
                // only serialized state, so a plugin script's private runtime values start fresh
                // there but carry over to the clone here.
                bool all = IsEngineType(t);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (all ? f.IsInitOnly : !IsSerialized(f)) continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map, 0));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            var obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType || value is Delegate) return value;
            var array = value as Array;
            if (array != null)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(CopyValue(item, map, depth));
                return list;
            }
            if (!type.IsSerializable || depth > 7) return value;
            // Plain [Serializable] objects are rebuilt without running a constructor and with
            // every instance field copied, private or not. Unity's Instantiate carries over only
            // their serialized fields.
            var instance = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(instance, CopyValue(f.GetValue(value), map, depth + 1));
            return instance;
        }

        // ------------------------------------------------------------------ placeholders
        /// <summary>A type of the game, a plug-in or the engine, by its name.</summary>
        public static Type FindType(string name)
        {
            Type found;
            if (typeCache.TryGetValue(name, out found)) return found;
            for (int pass = 0; pass < 2; pass++)
            {
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    var t = asm.GetType(name, false) ?? asm.GetType("UnityEngine." + name, false);
                    if (t != null) return typeCache[name] = t;
                }
                // The game's assembly may not be loaded yet: load what the program references.
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                    foreach (var reference in asm.GetReferencedAssemblies())
                        try { Assembly.Load(reference); } catch (Exception) { }
            }
            return null;
        }

        /// <summary>
        /// A blank object carrying the named components, their serialized fields filled with blank
        /// placeholders as a prefab's references would be. An asset sends no messages (a prefab);
        /// a scene object wakes up once built.
        /// </summary>
        public static GameObject CreatePlaceholder(string name, IEnumerable<string> componentNames, bool asset, bool wake = true)
        {
            if (asset) buildingAsset++;
            building++;
            GameObject go;
            try
            {
                go = new GameObject(name);
                AddPlaceholderComponents(go, componentNames, null, 0, new List<Type>());
            }
            finally
            {
                building--;
                if (asset) buildingAsset--;
            }
            if (wake) Refresh(go, true);
            return go;
        }

        /// <summary>Sends Awake and OnEnable to an object built asleep and to its children.</summary>
        public static void Wake(GameObject go)
        {
            Refresh(go, true);
        }

        private static void AddPlaceholderComponents(GameObject go, IEnumerable<string> names, Type fieldType, int depth, List<Type> chain)
        {
            var added = new List<Component>();
            if (names != null)
                foreach (var n in names)
                {
                    var t = FindType(n);
                    if (t == null) { Debug.LogError("Placeholder component type not found: " + n); continue; }
                    if (go.GetComponent(t) == null) added.Add(go.AddComponent(t));
                }
            if (fieldType != null && go.GetComponent(fieldType) == null) added.Add(go.AddComponent(fieldType));
            foreach (var c in added) FillFields(c, depth, chain);
        }

        private static void FillFields(Component c, int depth, List<Type> chain)
        {
            var ownType = c.GetType();
            if (IsEngineType(ownType)) return;
            FillMembers(c, c, depth, new List<Type>(chain) { ownType });
        }

        /// <summary>Fills the serialized fields of a component, or of a plain [Serializable] object it holds.</summary>
        private static void FillMembers(object target, Component owner, int depth, List<Type> chain)
        {
            var ownType = target.GetType();
            for (var t = ownType; t != null && t != typeof(object) && !IsEngineType(t); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f)) continue;
                    var keys = new[] { ownType.Name + "." + f.Name, t.Name + "." + f.Name };
                    var ft = f.FieldType;
                    var value = f.GetValue(target);
                    if (typeof(Object).IsAssignableFrom(ft))
                    {
                        if (!(value as Object)) f.SetValue(target, MakeFieldObject(owner, f.Name, ft, keys, depth, chain));
                    }
                    else if (ft.IsArray || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var elem = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
                        int n = Length(keys);
                        bool plain = IsPlainSerializable(elem);
                        var old = value as IList;
                        if (old != null && old.Count > 0 && (!plain || n == 0)) continue;
                        if (!plain && !typeof(Object).IsAssignableFrom(elem)) n = 0;
                        var items = new List<object>();
                        for (int i = 0; i < n; i++)
                        {
                            if (plain)
                            {
                                var item = Activator.CreateInstance(elem);
                                FillMembers(item, owner, depth, chain);
                                items.Add(item);
                            }
                            else items.Add(MakeFieldObject(owner, f.Name + i, elem, keys, depth, chain));
                        }
                        IList made = ft.IsArray ? (IList)Array.CreateInstance(elem, n) : (IList)Activator.CreateInstance(ft);
                        for (int i = 0; i < n; i++)
                        {
                            if (ft.IsArray) made[i] = items[i];
                            else made.Add(items[i]);
                        }
                        f.SetValue(target, made);
                    }
                    else if (value == null && IsPlainSerializable(ft))
                    {
                        var item = Activator.CreateInstance(ft);
                        FillMembers(item, owner, depth, chain);
                        f.SetValue(target, item);
                    }
                }
            }
        }

        private static bool IsPlainSerializable(Type t)
        {
            return t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && t.GetConstructor(Type.EmptyTypes) != null;
        }

        private static string[] Lookup(string[] keys)
        {
            string[] names;
            foreach (var k in keys) if (PlaceholderComponents.TryGetValue(k, out names)) return names;
            return null;
        }

        private static int Length(string[] keys)
        {
            int n;
            foreach (var k in keys) if (ListLengths.TryGetValue(k, out n)) return n;
            return 0;
        }

        private static Object MakeFieldObject(Component owner, string name, Type ft, string[] keys, int depth, List<Type> chain)
        {
            if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
            {
                var compType = typeof(Component).IsAssignableFrom(ft) && ft != typeof(Transform) && ft != typeof(Component) && !ft.IsAbstract ? ft : null;
                if (depth >= MaxPlaceholderDepth || compType != null && chain.Contains(compType)) return null;
                string prefabKey = Array.Find(keys, PrefabFields.Contains);
                bool prefab = prefabKey != null;
                if (prefab) buildingAsset++;
                try
                {
                    var g = new GameObject(name);
                    if (!prefab) g.transform.SetParent(owner.transform, false);
                    AddPlaceholderComponents(g, Lookup(keys), compType, depth + 1, chain);
                    if (prefab && PlaceholderBuilt != null) PlaceholderBuilt(prefabKey, g);
                    if (ft == typeof(GameObject)) return g;
                    if (ft == typeof(Transform)) return g.transform;
                    return g.GetComponent(ft);
                }
                finally { if (prefab) buildingAsset--; }
            }
            return BlankAsset(ft, name);
        }

        /// <summary>A blank asset of that type (a material, a clip, a texture), or null where none can be made.</summary>
        internal static Object BlankAsset(Type type, string name)
        {
            if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
    }
}
