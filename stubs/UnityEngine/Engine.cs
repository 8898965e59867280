// Stand-in for the Unity engine's player loop (UnityEngine): the scene's objects, the messages found by reflection,
// Instantiate with serialized fields copied, coroutines, invokes, scenes built by name, prefabs, 2D triggers and input.
// The start (player/) registers the scenes and prefabs and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly List<(Object target, float time)> destroyQueue = new List<(Object, float)>();
        private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly List<AsyncOperation> loadings = new List<AsyncOperation>();
        private static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        private static int building;
        private static GameObject hovered;
        private static GameObject clicked;
        private static GameObject released;

        internal static int FrameCount { get; private set; }
        public static bool QuitRequested { get; internal set; }
        /// <summary>
        /// Each Step advances time by this fixed 1/30 s, so 30 frames make one second of game time,
        /// unlike Unity, whose frame time follows the real clock.
        /// </summary>
        internal static float FrameTime { get; } = 1f / 30f;
        internal static bool BuildingAsset { get; private set; }
        internal static Scene ActiveScene { get; private set; } = new Scene("");

        #region Registration by the start

        public static void RegisterScene(string name, Action builder) => sceneBuilders[name] = builder;

        public static void RegisterPrefab(string path, Func<GameObject> builder)
        {
            prefabBuilders[path] = builder;
            prefabs.Remove(path);
        }

        internal static GameObject GetPrefab(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
            if (!prefabBuilders.TryGetValue(path, out Func<GameObject> builder)) return null;
            return prefabs[path] = BuildAsset(builder);
        }

        /// <summary>Builds a prefab-like object outside of any scene (never sent messages), as an asset is.</summary>
        public static GameObject BuildAsset(Func<GameObject> builder)
        {
            BuildingAsset = true;
            building++;
            try
            {
                return builder();
            }
            finally
            {
                building--;
                BuildingAsset = false;
            }
        }

        /// <summary>Forgets every object, coroutine, scene and prefab, as a new start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) DestroyNow(go, false);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            sceneBuilders.Clear();
            prefabBuilders.Clear();
            prefabs.Clear();
            loadings.Clear();
            contacts.Clear();
            building = 0;
            hovered = clicked = released = null;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            ActiveScene = new Scene("");
            SceneManager.ClearEvents();
        }

        #endregion

        #region Objects

        internal static void Register(GameObject go)
        {
            if (!go.isAsset) objects.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed).ToList();

        public static IEnumerable<GameObject> ActiveObjects() => SceneObjects().Where(g => g.activeInHierarchy);

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToList())
                {
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        private static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
            {
                foreach (GameObject go in Subtree(child.gameObject)) yield return go;
            }
        }

        internal static void FillSerializedFields(Component component)
        {
            if (IsEngineType(component.GetType())) return;
            FillFields(component, component.GetType(), 0);
        }

        /// <summary>A [Serializable] class as scene data holds it: its serialized strings, lists, events and classes are never null.</summary>
        public static T CreateSerialized<T>() where T : new()
        {
            T value = new T();
            FillFields(value, typeof(T), 0);
            return value;
        }

        private static void FillFields(object target, Type type, int depth)
        {
            foreach (FieldInfo field in SerializedFields(type))
            {
                if (field.GetValue(target) != null) continue;
                Type t = field.FieldType;
                if (t == typeof(string)) field.SetValue(target, "");
                else if (t.IsArray) field.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) field.SetValue(target, Activator.CreateInstance(t));
                else if (typeof(UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract) field.SetValue(target, Activator.CreateInstance(t));
                else if (depth < 7 && IsSerializableClass(t))
                {
                    object value = CreateInstance(t);
                    FillFields(value, t, depth + 1);
                    field.SetValue(target, value);
                }
            }
        }

        private static bool IsEngineType(Type type) => type.Assembly == typeof(Engine).Assembly;

        private static bool IsSerializableClass(Type t) => t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && t != typeof(string);

        private static object CreateInstance(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : System.Runtime.Serialization.FormatterServices.GetUninitializedObject(t);

        /// <summary>The fields Unity serializes: public or [SerializeField], not static, not [NonSerialized], up to the engine's base classes.</summary>
        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && !IsEngineType(t); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(InstanceFields))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField), false)) yield return field;
                }
            }
        }

        /// <summary>The engine's own components keep all their state that is not marked [NonSerialized].</summary>
        private static IEnumerable<FieldInfo> EngineFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(InstanceFields))
                {
                    if (!field.IsDefined(typeof(NonSerializedAttribute), false) && !field.IsLiteral) yield return field;
                }
            }
        }

        #endregion

        #region Instantiate and Destroy

        internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = (Object)CreateInstance(original.GetType());
                Dictionary<object, object> none = new Dictionary<object, object>();
                // Every instance field not marked [NonSerialized] is copied here, private ones
                // included, whereas Unity's Instantiate of such an object copies only its
                // serialized fields.
                foreach (FieldInfo field in EngineFields(original.GetType())) field.SetValue(copy, CopyValue(field.GetValue(original), none, 0));
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>();
            building++;
            GameObject clone;
            try
            {
                clone = CloneObjects(source, map);
                foreach (KeyValuePair<object, object> pair in map.ToList())
                {
                    if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
                }
                clone.name = source.name + "(Clone)";
                Transform t = clone.transform;
                t.parentValue = null;
                if (parent != null) t.SetParent(parent, worldPositionStays);
                if (position.HasValue) t.position = position.Value;
                if (rotation.HasValue) t.rotation = rotation.Value;
            }
            finally
            {
                building--;
            }
            if (building == 0) Activate(clone);
            return original is GameObject ? clone : (Object)map[original];
        }

        private static GameObject CloneObjects(GameObject source, Dictionary<object, object> map)
        {
            bool wasAsset = BuildingAsset;
            BuildingAsset = false;
            GameObject copy = new GameObject(source.name) { activeSelfValue = source.activeSelfValue, tagValue = source.tagValue };
            BuildingAsset = wasAsset;
            map[source] = copy;
            if (source.transform is RectTransform) copy.AddComponent(typeof(RectTransform));
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                if (c.destroyed) continue;
                Component created = (Component)CreateInstance(c.GetType());
                created.gameObjectValue = copy;
                copy.components.Add(created);
                map[c] = created;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneObjects(child.gameObject, map);
                childCopy.transform.parentValue = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        private static void CopyFields(Component source, Component target, Dictionary<object, object> map)
        {
            IEnumerable<FieldInfo> fields = EngineFields(source.GetType()).Where(f => IsEngineType(f.DeclaringType)).Concat(SerializedFields(source.GetType()));
            foreach (FieldInfo field in fields)
            {
                field.SetValue(target, CopyValue(field.GetValue(source), map, 0));
            }
            if (!IsEngineType(source.GetType())) FillFields(target, target.GetType(), 0);
        }

        private static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out object mapped) ? mapped : o;
                case string _:
                    return value;
                case ValueType _ when value.GetType().IsGenericType && value.GetType().Name.StartsWith("ValueTuple"):
                    object tuple = value;
                    foreach (FieldInfo field in value.GetType().GetFields()) field.SetValue(tuple, CopyValue(field.GetValue(value), map, depth + 1));
                    return tuple;
                case ValueType _:
                    return value;
                // Dictionaries, and the value tuples above, are copied here with their entries;
                // Unity does not serialize either, so its clone keeps what the type's constructor
                // and field initializers give instead.
                case IDictionary dictionary:
                    IDictionary dictionaryCopy = (IDictionary)Activator.CreateInstance(value.GetType());
                    foreach (DictionaryEntry entry in dictionary) dictionaryCopy[CopyValue(entry.Key, map, depth + 1)] = CopyValue(entry.Value, map, depth + 1);
                    return dictionaryCopy;
                case UnityEventBase e:
                    return e.CopyPersistent(target => target != null && map.TryGetValue(target, out object m) ? m : target);
                case Delegate _:
                    return null;
                case Array array:
                    Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                    return arrayCopy;
                case IList list when value.GetType().IsGenericType:
                    IList listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) listCopy.Add(CopyValue(item, map, depth + 1));
                    return listCopy;
            }
            Type type = value.GetType();
            // Past seven levels of nesting, the clone shares the source's instance; Unity's
            // serialization stops at ten levels and gives each clone its own instances.
            if (depth > 7 || !type.IsDefined(typeof(SerializableAttribute), false)) return value;
            object copy = CreateInstance(type);
            IEnumerable<FieldInfo> fields = IsEngineType(type) ? EngineFields(type) : SerializedFields(type);
            foreach (FieldInfo field in fields) field.SetValue(copy, CopyValue(field.GetValue(value), map, depth + 1));
            return copy;
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null) return;
            destroyQueue.Add((obj, Time.time + delay));
        }

        private static void DestroyNow(Object obj, bool messages)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                List<GameObject> all = Subtree(go).ToList();
                if (messages)
                {
                    foreach (GameObject g in all)
                    {
                        foreach (Behaviour b in g.components.OfType<Behaviour>().ToList()) Disable(b);
                    }
                    foreach (GameObject g in all)
                    {
                        foreach (Behaviour b in g.components.OfType<MonoBehaviour>().ToList())
                        {
                            if (b.awoken) Call(b, "OnDestroy");
                        }
                    }
                }
                go.transform.parentValue?.children.Remove(go.transform);
                go.transform.parentValue = null;
                foreach (GameObject g in all)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                    objects.Remove(g);
                }
                coroutines.RemoveAll(c => c.Owner.destroyed);
            }
            else if (obj is Component component)
            {
                if (component is Behaviour b && messages)
                {
                    Disable(b);
                    if (b.awoken && b is MonoBehaviour) Call(b, "OnDestroy");
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                coroutines.RemoveAll(c => c.Owner == (object)component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        #endregion

        #region Messages

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name && !m.IsGenericMethod).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            }
            methodCache[(type, name)] = found;
            return found;
        }

        internal static bool HasMethod(Component c, string name) => FindMethod(c.GetType(), name) != null;

        /// <summary>Calls a message on a component, as Unity does: by name, whatever its access, with the argument when it takes one.</summary>
        internal static object Call(Component c, string name, params object[] args)
        {
            MethodInfo method = FindMethod(c.GetType(), name);
            if (method == null) return null;
            int count = method.GetParameters().Length;
            object[] actual = count == 0 ? null : args.Take(count).Concat(Enumerable.Repeat<object>(null, Math.Max(0, count - args.Length))).ToArray();
            try
            {
                object result = method.Invoke(c, actual);
                // Any message that returns an IEnumerator, Awake and Update included, is started
                // as a coroutine here; Unity does this only for Start and event messages such as
                // the trigger and collision ones, and reports an error for an Awake or Update
                // written as a coroutine.
                if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine, name);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void SendMessage(GameObject go, string name, object argument)
        {
            foreach (Component c in go.components.ToList())
            {
                if (!c.destroyed && c is MonoBehaviour) Call(c, name, argument);
            }
        }

        internal static List<Behaviour> ActiveBehaviours(GameObject root) => building > 0 ? null : Subtree(root).SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.isActiveAndEnabled).ToList();

        internal static void ActivationChanged(GameObject root, List<Behaviour> before)
        {
            if (building > 0 || root.isAsset || before == null) return;
            List<Behaviour> now = Subtree(root).SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.isActiveAndEnabled).ToList();
            foreach (Behaviour b in before.Except(now)) Disable(b);
            if (!root.activeInHierarchy) coroutines.RemoveAll(c => !c.Owner.gameObject.activeInHierarchy);
            Activate(root);
        }

        internal static void EnabledChanged(Behaviour b, bool wasActive)
        {
            if (building > 0 || b.gameObject.isAsset) return;
            if (wasActive && !b.isActiveAndEnabled) Disable(b);
            else if (!wasActive && b.isActiveAndEnabled) Activate(b.gameObject, false);
        }

        internal static void ComponentAdded(Component c)
        {
            if (building > 0 || c.gameObject.isAsset) return;
            if (c is Behaviour && c.gameObject.activeInHierarchy) Activate(c.gameObject, false);
        }

        /// <summary>Awake and OnEnable for every active behaviour of the hierarchy that has not had them yet.</summary>
        internal static void Activate(GameObject root, bool subtree = true)
        {
            IEnumerable<GameObject> all = subtree ? Subtree(root).ToList() : new List<GameObject> { root };
            foreach (GameObject go in all)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
                {
                    if (b.destroyed || !go.activeInHierarchy) continue;
                    if (!b.awoken)
                    {
                        b.awoken = true;
                        if (b is MonoBehaviour) Call(b, "Awake");
                    }
                    if (b.enabledValue && !b.enableSent && go.activeInHierarchy && !b.destroyed)
                    {
                        b.enableSent = true;
                        if (b is MonoBehaviour) Call(b, "OnEnable");
                    }
                }
            }
        }

        private static void Disable(Behaviour b)
        {
            if (!b.enableSent) return;
            b.enableSent = false;
            if (b is MonoBehaviour) Call(b, "OnDisable");
        }

        private static void Broadcast(string message, Func<Behaviour, bool> filter = null)
        {
            foreach (GameObject go in objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToList())
                {
                    if (c is MonoBehaviour b && !b.destroyed && b.isActiveAndEnabled && b.started && (filter == null || filter(b))) Call(b, message);
                }
            }
        }

        /// <summary>OnApplicationFocus(value) for every active behaviour, as when the player's window gains or loses focus.</summary>
        public static void SetFocus(bool value)
        {
            foreach (GameObject go in objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToList())
                {
                    if (c is MonoBehaviour b && b.isActiveAndEnabled && HasMethod(b, "OnApplicationFocus")) Call(b, "OnApplicationFocus", value);
                }
            }
        }

        #endregion

        #region Coroutines and invokes

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(owner, routine, methodName);
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(c => c.Owner == (object)owner && which(c)).ToList())
            {
                c.Done = true;
                coroutines.Remove(c);
            }
        }

        private static void Advance(Coroutine c)
        {
            c.LastFrame = FrameCount;
            c.Waiting = null;
            try
            {
                while (c.Stack.Count > 0 && !c.Done)
                {
                    IEnumerator top = c.Stack.Peek();
                    if (!top.MoveNext())
                    {
                        c.Stack.Pop();
                        continue;
                    }
                    object current = top.Current;
                    if (current is IEnumerator nested)
                    {
                        c.Stack.Push(nested);
                        continue;
                    }
                    c.Waiting = current is WaitForSeconds w ? (object)(Time.time + w.Seconds) : current;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            c.Done = true;
            coroutines.Remove(c);
        }

        private static bool Ready(Coroutine c)
        {
            switch (c.Waiting)
            {
                case float until: return Time.time >= until - 1e-5f;
                case Coroutine other: return other.Done;
                case AsyncOperation operation: return operation.isDone;
                case WWW www: return www.isDone;
                // A yield null and every value not listed above, WaitForEndOfFrame and
                // WaitForFixedUpdate included, resumes on the next frame after Update; Unity
                // resumes WaitForEndOfFrame at the end of the same frame and WaitForFixedUpdate
                // after the physics step.
                default: return true;
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time) => invokes.Add((target, method, Time.time + time));

        #endregion

        #region Scenes

        internal static AsyncOperation LoadScene(string name, bool async)
        {
            if (!sceneBuilders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            AsyncOperation operation = new AsyncOperation(name);
            if (!async) operation.progressValue = 0.9f;
            loadings.Add(operation);
            return operation;
        }

        /// <summary>Builds a scene at once, as the player does for the first scene.</summary>
        public static void LoadSceneNow(string name)
        {
            foreach (GameObject go in objects.ToList())
            {
                if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad) DestroyNow(go, true);
            }
            contacts.Clear();
            ActiveScene = new Scene(name);
            List<GameObject> before = objects.ToList();
            building++;
            try
            {
                sceneBuilders[name]();
            }
            finally
            {
                building--;
            }
            foreach (GameObject go in objects.Except(before).Where(g => g.transform.parent == null).ToList()) Activate(go);
            SceneManager.RaiseSceneLoaded(ActiveScene);
        }

        private static void ProcessLoadings()
        {
            foreach (AsyncOperation operation in loadings.ToList())
            {
                if (operation.progressValue < 0.9f)
                {
                    // Unlike Unity, where progress follows the real loading, an async load gains
                    // 0.3 per frame, so it reaches 0.9 on its third Step whatever the scene holds,
                    // and it is built on the next Step after activation is allowed; a load that is
                    // not async starts at 0.9 and is built on the next Step.
                    operation.progressValue = Math.Min(0.9f, operation.progressValue + 0.3f);
                }
                else if (operation.allowSceneActivation)
                {
                    loadings.Remove(operation);
                    loadings.Clear();
                    LoadSceneNow(operation.SceneName);
                    operation.progressValue = 1f;
                    operation.isDone = true;
                    return;
                }
            }
        }

        #endregion

        #region Frames

        /// <summary>A click of the mouse on an object: its colliders get OnMouseDown, its UI gets the pointer events.</summary>
        public static void Click(GameObject target)
        {
            clicked = target;
            // The object's world position becomes the mouse position as it is, with no camera
            // conversion to screen pixels as in Unity's Input.mousePosition.
            Input.mousePosition = target.transform.position;
            Input.PressMouse();
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4));
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>One frame of the player loop, in Unity's order.</summary>
        public static void Step()
        {
            FrameCount++;
            Time.Advance(FrameTime);
            ProcessLoadings();

            foreach (GameObject go in objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Behaviour b in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!b.started && b.isActiveAndEnabled && !b.destroyed)
                    {
                        b.started = true;
                        Call(b, "Start");
                    }
                }
            }

            // FixedUpdate runs exactly once per frame, right after Start, whereas Unity runs it at
            // its own fixed step, 0.02 s by default, zero or several times in a frame.
            Broadcast("FixedUpdate");
            Physics();
            MouseEvents();
            Broadcast("Update");

            foreach (var invoke in invokes.Where(i => i.time <= Time.time + 1e-5f).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.target != null) Call(invoke.target, invoke.method);
            }

            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.Done || c.LastFrame >= FrameCount) continue;
                if (c.Owner == null || !c.Owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(c);
                    continue;
                }
                if (Ready(c)) Advance(c);
            }

            foreach (Animator animator in FindObjects(typeof(Animator)).Cast<Animator>().ToList())
            {
                if (animator.enabled) animator.Advance(FrameTime);
            }

            Broadcast("LateUpdate");

            foreach (var item in destroyQueue.Where(d => d.time <= Time.time + 1e-5f).ToList())
            {
                destroyQueue.Remove(item);
                DestroyNow(item.target, true);
            }
            Input.EndFrame();
        }

        /// <summary>The press goes to the object in the frame of the click, the release (and the UI's click) in the next frame.</summary>
        private static void MouseEvents()
        {
            if (released != null)
            {
                GameObject up = released;
                released = null;
                if (up.activeInHierarchy) EventSystems.EventSystem.Release(up);
            }
            if (clicked == null) return;
            GameObject target = clicked;
            clicked = null;
            if (!target.activeInHierarchy) return;
            if (hovered != target)
            {
                if (hovered != null && hovered.activeInHierarchy) SendMessage(hovered, "OnMouseExit", null);
                hovered = target;
                SendMessage(target, "OnMouseEnter", null);
            }
            if (target.GetComponents<Collider2D>().Any(c => c.enabled)) SendMessage(target, "OnMouseDown", null);
            EventSystems.EventSystem.Press(target);
            released = target;
        }

        private static void Physics()
        {
            List<Collider2D> colliders = FindObjects(typeof(Collider2D)).Cast<Collider2D>().Where(c => c.enabled).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Overlap is judged only by WorldRect, once per frame after FixedUpdate, and
                    // this loop sends only trigger messages; Unity tests the collider shapes at
                    // each fixed step and sends OnCollision messages for pairs in which neither
                    // collider is a trigger.
                    if (a.gameObject == b.gameObject || (!a.HasBody && !b.HasBody)) continue;
                    if (a.WorldRect.Overlaps(b.WorldRect)) now.Add((a, b));
                }
            }
            foreach ((Collider2D a, Collider2D b) in now)
            {
                if (!contacts.Contains((a, b)))
                {
                    SendMessage(a.gameObject, "OnTriggerEnter2D", b);
                    SendMessage(b.gameObject, "OnTriggerEnter2D", a);
                }
                if (a != null && b != null && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    SendMessage(a.gameObject, "OnTriggerStay2D", b);
                    SendMessage(b.gameObject, "OnTriggerStay2D", a);
                }
            }
            foreach ((Collider2D a, Collider2D b) in contacts.Except(now).ToList())
            {
                if (a != null && a.gameObject.activeInHierarchy) SendMessage(a.gameObject, "OnTriggerExit2D", b);
                if (b != null && b.gameObject.activeInHierarchy) SendMessage(b.gameObject, "OnTriggerExit2D", a);
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        #endregion
    }

    public sealed class Coroutine
    {
        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Owner = owner;
            Routine = routine;
            MethodName = methodName;
            Stack.Push(routine);
        }

        internal MonoBehaviour Owner { get; }
        internal IEnumerator Routine { get; }
        internal string MethodName { get; }
        internal Stack<IEnumerator> Stack { get; } = new Stack<IEnumerator>();
        internal object Waiting { get; set; }
        internal int LastFrame { get; set; }
        internal bool Done { get; set; }
    }

    public sealed class WaitForSeconds
    {
        public WaitForSeconds(float seconds) { Seconds = seconds; }

        internal float Seconds { get; }
    }
}
