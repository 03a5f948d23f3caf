// Engine stand-in (Unity): the player loop. It keeps the live objects and scenes, sends the
// engine's messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, the
// application messages), runs coroutines and invokes, destroys at the end of the frame, copies
// objects for Instantiate and loads the scenes that the host registered. The host drives it
// through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    internal sealed class SceneData {
        public string name;
        public int handle;
        public bool isLoaded;
    }

    internal static class Engine {
        private sealed class Invocation {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float repeatRate;
        }

        private sealed class SceneRequest {
            public string name;
            public LoadSceneMode mode;
            public AsyncOperation operation;
        }

        private static readonly List<GameObject> sceneObjects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Invocation> invocations = new List<Invocation>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<(Object target, float time)> timedDestroy = new List<(Object, float)>();
        private static readonly List<SceneRequest> sceneRequests = new List<SceneRequest>();
        private static readonly Stack<List<GameObject>> deferred = new Stack<List<GameObject>>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static readonly List<(string name, Action build)> registeredScenes = new List<(string, Action)>();
        internal static readonly List<SceneData> loadedScenes = new List<SceneData>();
        internal static SceneData activeScene;
        internal static SceneData dontDestroyScene;
        private static SceneData buildingScene;
        private static int assetDepth;
        private static int nextSceneHandle = 1;
        internal static bool quitRequested;
        internal static bool hasQuit;

        internal static bool BuildingAsset => assetDepth > 0;
        internal static SceneData SceneForNewObjects => buildingScene ?? activeScene;

        internal static void Reset() {
            // Objects that scripts make while being destroyed go too, in the next pass.
            for (int pass = 0; pass < 10 && sceneObjects.Count > 0; pass++) {
                foreach (GameObject go in sceneObjects.ToList()) {
                    if (go.transform.parent == null) DestroyNow(go);
                }
            }
            sceneObjects.Clear();
            coroutines.Clear();
            invocations.Clear();
            pendingDestroy.Clear();
            timedDestroy.Clear();
            sceneRequests.Clear();
            deferred.Clear();
            registeredScenes.Clear();
            loadedScenes.Clear();
            assetDepth = 0;
            buildingScene = null;
            quitRequested = false;
            hasQuit = false;
            dontDestroyScene = new SceneData { name = "DontDestroyOnLoad", handle = nextSceneHandle++, isLoaded = true };
            activeScene = new SceneData { name = "Untitled", handle = nextSceneHandle++, isLoaded = true };
            loadedScenes.Add(activeScene);
        }

        static Engine() { Reset(); }

        #region Objects

        internal static void Register(GameObject go) {
            if (!go.isAsset) sceneObjects.Add(go);
            if (deferred.Count > 0 && !go.isAsset) deferred.Peek().Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects() => sceneObjects.Where(go => !go.isDestroyed).ToList();

        internal static IEnumerable<Object> FindObjectsOfType(Type type) {
            foreach (GameObject go in SceneObjects()) {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToList()) {
                    if (!c.isDestroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        internal static void Attach(GameObject go, Component component) {
            component.owner = go;
            go.components.Add(component);
        }

        /// <summary>
        /// RequireComponent attributes are not read here, so required components are never added,
        /// unlike Unity, which adds them along with the component.
        /// </summary>
        internal static Component AddComponent(GameObject go, Type type) {
            if (type == typeof(RectTransform)) {
                return ReplaceTransform(go);
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            InitializeSerializedDefaults(component, 0);
            Attach(go, component);
            if (!go.isAsset && deferred.Count == 0 && go.activeInHierarchy) {
                ActivateComponent(component);
            }
            return component;
        }

        private static RectTransform ReplaceTransform(GameObject go) {
            if (go.transformComponent is RectTransform rect) return rect;
            Transform old = go.transformComponent;
            rect = new RectTransform();
            rect.localPosition = old.localPosition;
            rect.localRotation = old.localRotation;
            rect.localScale = old.localScale;
            rect.parentTransform = old.parentTransform;
            rect.children.AddRange(old.children);
            foreach (Transform child in rect.children) child.parentTransform = rect;
            if (old.parentTransform != null) {
                int index = old.parentTransform.children.IndexOf(old);
                old.parentTransform.children[index] = rect;
            }
            rect.owner = go;
            go.components[go.components.IndexOf(old)] = rect;
            go.transformComponent = rect;
            old.isDestroyed = true;
            return rect;
        }

        internal static void SetActive(GameObject go, bool value) {
            if (go.selfActive == value) return;
            bool wasActive = go.activeInHierarchy;
            go.selfActive = value;
            ActiveStateChanged(go, wasActive);
        }

        private static void ActiveStateChanged(GameObject go, bool wasActive) {
            bool nowActive = go.activeInHierarchy;
            if (go.isAsset || wasActive == nowActive) return;
            if (nowActive) {
                if (deferred.Count == 0) ActivateTree(go);
            } else {
                DeactivateTree(go);
            }
        }

        internal static void Reparent(Transform child, Transform newParent) {
            GameObject go = child.gameObject;
            bool wasActive = go.activeInHierarchy;
            SceneData scene = child.root.gameObject.sceneData;
            child.parentTransform?.children.Remove(child);
            child.parentTransform = newParent;
            if (newParent != null) {
                newParent.children.Add(child);
            } else {
                go.sceneData = scene;
            }
            ActiveStateChanged(go, wasActive);
        }

        private static void ActivateTree(GameObject go) {
            if (go.isDestroyed || go.isAsset || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) {
                if (!go.activeInHierarchy) return;
                ActivateComponent(c);
            }
            foreach (Transform child in go.transform.children.ToList()) {
                ActivateTree(child.gameObject);
            }
        }

        private static void ActivateComponent(Component component) {
            if (!(component is Behaviour b) || b.isDestroyed || b.owner.isAsset) return;
            if (!b.awoken) {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.onEnableSent && !b.isDestroyed && b.owner.activeInHierarchy) {
                b.onEnableSent = true;
                Send(b, "OnEnable");
            }
        }

        private static void DeactivateTree(GameObject go) {
            foreach (Component c in go.components.ToList()) {
                DisableComponent(c);
                if (c is MonoBehaviour mb) StopAllCoroutines(mb);
            }
            foreach (Transform child in go.transform.children.ToList()) {
                if (child.gameObject.selfActive) DeactivateTree(child.gameObject);
            }
        }

        private static void DisableComponent(Component component) {
            if (component is Behaviour b && b.onEnableSent) {
                b.onEnableSent = false;
                Send(b, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour b) {
            if (b.owner == null || b.isDestroyed || b.owner.isAsset) return;
            if (b.enabled) {
                if (deferred.Count == 0 && b.owner.activeInHierarchy) ActivateComponent(b);
            } else {
                DisableComponent(b);
            }
        }

        internal static void BeginDefer() => deferred.Push(new List<GameObject>());

        internal static void EndDefer() {
            List<GameObject> created = deferred.Pop();
            if (deferred.Count > 0) {
                deferred.Peek().AddRange(created);
                return;
            }
            foreach (GameObject go in created) ActivateTree(go);
        }

        internal static T BuildAsset<T>(Func<T> build) {
            assetDepth++;
            try {
                return build();
            } finally {
                assetDepth--;
            }
        }

        internal static void DontDestroyOnLoad(Object target) {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            go.transform.root.gameObject.sceneData = dontDestroyScene;
        }

        internal static void Destroy(Object obj, float delay) {
            if (obj == null) return;
            if (delay > 0) {
                timedDestroy.Add((obj, Time.time + delay));
            } else if (!obj.destroyPending) {
                obj.destroyPending = true;
                pendingDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj) {
            if (ReferenceEquals(obj, null) || obj.isDestroyed) return;
            if (obj is GameObject go) {
                DestroyGameObject(go);
            } else if (obj is Transform) {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            } else if (obj is Component c) {
                DestroyComponent(c);
                c.owner?.components.Remove(c);
            } else {
                obj.isDestroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject go) {
            foreach (Transform child in go.transform.children.ToList()) {
                DestroyGameObject(child.gameObject);
            }
            foreach (Component c in go.components.ToList()) {
                DestroyComponent(c);
            }
            go.transform.parentTransform?.children.Remove(go.transform);
            go.isDestroyed = true;
            sceneObjects.Remove(go);
        }

        private static void DestroyComponent(Component c) {
            if (c.isDestroyed) return;
            if (c is Behaviour b) {
                if (b.owner.activeInHierarchy) DisableComponent(b);
                if (b.awoken) Send(b, "OnDestroy");
            }
            if (c is MonoBehaviour mb) {
                StopAllCoroutines(mb);
                invocations.RemoveAll(i => i.owner == mb);
            }
            c.isDestroyed = true;
        }

        #endregion

        #region Instantiate

        internal static Object Instantiate(Object original) {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so) {
                ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<Object, Object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            BeginDefer();
            GameObject clone;
            try {
                clone = CopyTree(source, map);
                clone.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map) {
                    if (pair.Key is Component from) CopyFields(from, pair.Value, map);
                }
            } finally {
                EndDefer();
            }
            return original is GameObject ? clone : map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map) {
            GameObject copy = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            copy.selfActive = source.selfActive;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components) {
                if (c is Transform || c.isDestroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(copy, cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children) {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        private static readonly Assembly engineAssembly = typeof(Engine).Assembly;

        private static readonly HashSet<Type> bookkeepingTypes = new HashSet<Type> {
            typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject)
        };

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0) {
            if (from is Behaviour fb && to is Behaviour tb) tb.enabled = fb.enabled;
            for (Type type = from.GetType(); type != null && !bookkeepingTypes.Contains(type); type = type.BaseType) {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (!IsSerialized(field, type)) continue;
                    field.SetValue(to, CloneValue(field.GetValue(from), map, depth));
                }
            }
        }

        /// <summary>
        /// As the engine's serializer leaves them: serialized strings, lists, arrays and
        /// serializable classes of scripts are never null.
        /// </summary>
        internal static void InitializeSerializedDefaults(object target, int depth) {
            if (depth > 5) return;
            for (Type type = target.GetType(); type != null && !bookkeepingTypes.Contains(type); type = type.BaseType) {
                if (type.Assembly == engineAssembly) continue;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (!IsSerialized(field, type) || field.GetValue(target) != null) continue;
                    Type fieldType = field.FieldType;
                    object value = null;
                    if (fieldType == typeof(string)) {
                        value = string.Empty;
                    } else if (fieldType.IsArray) {
                        value = Array.CreateInstance(fieldType.GetElementType(), 0);
                    } else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>)) {
                        value = Activator.CreateInstance(fieldType);
                    } else if (fieldType.IsClass && !typeof(Object).IsAssignableFrom(fieldType) && fieldType.GetConstructor(Type.EmptyTypes) != null) {
                        value = Activator.CreateInstance(fieldType);
                        InitializeSerializedDefaults(value, depth + 1);
                    }
                    if (value != null) field.SetValue(target, value);
                }
            }
        }

        private static bool IsSerialized(FieldInfo field, Type declaring) {
            if (field.GetCustomAttribute<NonSerializedAttribute>() != null || field.IsLiteral) return false;
            if (declaring.Assembly == engineAssembly) return !typeof(Delegate).IsAssignableFrom(field.FieldType);
            if (field.IsInitOnly) return false;
            if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializableType(field.FieldType);
        }

        private static bool IsSerializableType(Type t) {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
            return IsSerializableElement(t);
        }

        private static bool IsSerializableElement(Type t) {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t == typeof(object)) return false;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return false;
            return t.Assembly == engineAssembly || t.GetCustomAttribute<SerializableAttribute>() != null;
        }

        private static object CloneValue(object value, Dictionary<Object, Object> map, int depth) {
            switch (value) {
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
                case string _:
                    return value;
                case Array array: {
                    Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map, depth), i);
                    return copy;
                }
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>): {
                    IList copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copy.Add(CloneValue(item, map, depth));
                    return copy;
                }
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || depth > 10) return value;
            if (typeof(Delegate).IsAssignableFrom(type) || !IsSerializableElement(type)) return value;
            // A value type comes as a box of its own (read from a field, an array or a list), filled in place.
            object clone = type.IsValueType ? value : Activator.CreateInstance(type, true);
            CopyFields(value, clone, map, depth + 1);
            if (clone is ISerializationCallbackReceiver receiver) receiver.OnAfterDeserialize();
            return clone;
        }

        #endregion

        #region Messages

        private static MethodInfo FindMethod(Type type, string name, int parameterCount) {
            if (methodCache.TryGetValue((type, name, parameterCount), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType) {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethod);
            }
            methodCache[(type, name, parameterCount)] = found;
            return found;
        }

        internal static bool Send(Component target, string message, params object[] args) {
            MethodInfo method = FindMethod(target.GetType(), message, args.Length);
            if (method == null) return false;
            try {
                object result = method.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
            } catch (TargetInvocationException e) {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }

        internal static void Send(GameObject go, string message) {
            foreach (Component c in go.components.ToList()) {
                if (c is MonoBehaviour) Send(c, message);
            }
        }

        private static List<MonoBehaviour> LiveBehaviours() {
            List<MonoBehaviour> result = new List<MonoBehaviour>();
            foreach (GameObject go in sceneObjects.ToList()) {
                if (go.isDestroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components) {
                    if (c is MonoBehaviour mb && !mb.isDestroyed) result.Add(mb);
                }
            }
            return result;
        }

        internal static void Broadcast(string message, params object[] args) {
            foreach (MonoBehaviour mb in LiveBehaviours()) {
                if (!mb.isDestroyed) Send(mb, message, args);
            }
        }

        #endregion

        #region Coroutines and invokes

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.isDestroyed || !owner.gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(owner, routine);
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName) {
            MethodInfo method = FindMethod(owner.GetType(), methodName, 0);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType)) {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            Coroutine coroutine = StartCoroutine(owner, (IEnumerator)method.Invoke(owner, null));
            if (coroutine != null) coroutine.methodName = methodName;
            return coroutine;
        }

        internal static void StopCoroutine(MonoBehaviour owner, string methodName) {
            foreach (Coroutine c in coroutines) {
                if (c.owner == owner && c.methodName == methodName) c.done = true;
            }
        }

        private static void Advance(Coroutine c) {
            bool more;
            try {
                more = c.routine.MoveNext();
            } catch (Exception e) {
                Debug.LogException(e);
                more = false;
            }
            if (!more || c.done) {
                c.done = true;
                return;
            }
            c.resumeFrame = Time.frameCount + 1;
            c.resumeTime = 0;
            c.waitingFor = null;
            c.waitingOperation = null;
            switch (c.routine.Current) {
                case WaitForSeconds wait:
                    c.resumeTime = Time.time + wait.seconds;
                    break;
                case IEnumerator nested:
                    c.waitingFor = StartCoroutine(c.owner, nested);
                    break;
                case Coroutine other:
                    c.waitingFor = other;
                    break;
                case AsyncOperation operation:
                    c.waitingOperation = operation;
                    break;
            }
        }

        private static bool Ready(Coroutine c) =>
            Time.frameCount >= c.resumeFrame && Time.time >= c.resumeTime
            && (c.waitingFor == null || c.waitingFor.done)
            && (c.waitingOperation == null || c.waitingOperation.isDone);

        private static void RunCoroutines() {
            foreach (Coroutine c in coroutines.ToList()) {
                if (c.done) continue;
                if (c.owner.isDestroyed || !c.owner.gameObject.activeInHierarchy) {
                    c.done = true;
                    continue;
                }
                if (Ready(c)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine) {
            foreach (Coroutine c in coroutines) {
                if (c.owner == owner && ReferenceEquals(c.routine, routine)) c.done = true;
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine) {
            if (routine != null && routine.owner == owner) routine.done = true;
        }

        internal static void StopAllCoroutines(MonoBehaviour owner) {
            foreach (Coroutine c in coroutines) {
                if (ReferenceEquals(c.owner, owner)) c.done = true;
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeatRate) {
            invocations.Add(new Invocation { owner = owner, method = method, due = Time.time + time, repeatRate = repeatRate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method) {
            invocations.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        private static void RunInvocations() {
            foreach (Invocation invocation in invocations.ToList()) {
                if (!invocations.Contains(invocation)) continue;
                if (invocation.owner.isDestroyed) {
                    invocations.Remove(invocation);
                    continue;
                }
                if (Time.time < invocation.due) continue;
                if (invocation.repeatRate > 0) {
                    invocation.due += invocation.repeatRate;
                } else {
                    invocations.Remove(invocation);
                }
                if (!Send(invocation.owner, invocation.method)) {
                    Debug.LogError("Trying to Invoke method: " + invocation.owner.GetType().Name + "." + invocation.method + " couldn't be called.");
                }
            }
        }

        #endregion

        #region Scenes

        internal static AsyncOperation RequestScene(string name, LoadSceneMode mode) {
            AsyncOperation operation = new AsyncOperation();
            sceneRequests.Add(new SceneRequest { name = name, mode = mode, operation = operation });
            return operation;
        }

        internal static string SceneNameAt(int buildIndex) =>
            buildIndex >= 0 && buildIndex < registeredScenes.Count ? registeredScenes[buildIndex].name : null;

        private static void LoadRequestedScenes() {
            List<SceneRequest> requests = sceneRequests.ToList();
            sceneRequests.Clear();
            foreach (SceneRequest request in requests) LoadScene(request);
        }

        private static void LoadScene(SceneRequest request) {
            int buildIndex = registeredScenes.FindIndex(s => s.name == request.name);
            if (buildIndex < 0) {
                Debug.LogError("Scene '" + request.name + "' couldn't be loaded because it has not been added to the build settings.");
                request.operation.isDone = true;
                return;
            }
            if (request.mode == LoadSceneMode.Single) {
                foreach (SceneData old in loadedScenes.ToList()) {
                    foreach (GameObject go in SceneObjects().Where(o => o.transform.parent == null && o.sceneData == old).ToList()) {
                        DestroyNow(go);
                    }
                    old.isLoaded = false;
                }
                loadedScenes.Clear();
            }
            SceneData scene = new SceneData { name = request.name, handle = nextSceneHandle++ };
            loadedScenes.Add(scene);
            if (request.mode == LoadSceneMode.Single) activeScene = scene;
            SceneData previous = buildingScene;
            buildingScene = scene;
            BeginDefer();
            try {
                registeredScenes[buildIndex].build();
            } catch (Exception e) {
                Debug.LogException(e);
            } finally {
                EndDefer();
                buildingScene = previous;
            }
            scene.isLoaded = true;
            request.operation.isDone = true;
            if (request.mode == LoadSceneMode.Single) Broadcast("OnLevelWasLoaded", buildIndex);
        }

        #endregion

        #region Frame loop

        /// <summary>
        /// This loop sends no FixedUpdate or OnGUI and steps no physics, unlike Unity's player
        /// loop, which has those steps.
        /// </summary>
        internal static void Frame(float deltaTime) {
            Time.Advance(deltaTime);
            foreach ((Object target, float time) in timedDestroy.ToList()) {
                if (Time.time >= time) {
                    timedDestroy.Remove((target, time));
                    Destroy(target, 0);
                }
            }
            foreach (MonoBehaviour mb in LiveBehaviours()) {
                if (mb.isActiveAndEnabled && mb.awoken && !mb.started) {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in LiveBehaviours()) {
                if (mb.isActiveAndEnabled && mb.started) Send(mb, "Update");
            }
            foreach (GameObject go in sceneObjects.Where(o => !o.isDestroyed && o.activeInHierarchy).ToList()) {
                foreach (Component c in go.components.ToList()) {
                    if (c is IEngineTick tick && c is Behaviour b && b.isActiveAndEnabled) tick.Tick(Time.deltaTime);
                }
            }
            RunInvocations();
            RunCoroutines();
            foreach (MonoBehaviour mb in LiveBehaviours()) {
                if (mb.isActiveAndEnabled && mb.started) Send(mb, "LateUpdate");
            }
            SendVisibility();
            Render();
            EndOfFrame();
        }

        /// <summary>Each enabled camera renders into its target texture, the active one while OnPostRender goes to the camera's object.</summary>
        private static void Render() {
            foreach (Camera camera in Camera.allCameras) {
                camera.Render();
                RenderTexture.active = camera.targetTexture;
                Send(camera.gameObject, "OnPostRender");
            }
            RenderTexture.active = null;
        }

        /// <summary>OnBecameVisible and OnBecameInvisible, when a renderer enters or leaves every camera's view.</summary>
        private static void SendVisibility() {
            // The cameras are looked up again after each message: a handler may turn one on or off.
            Camera[] cameras = null;
            foreach (GameObject go in sceneObjects.Where(o => !o.isDestroyed && o.activeInHierarchy).ToList()) {
                foreach (Renderer r in go.components.OfType<Renderer>().ToList()) {
                    cameras ??= Camera.allCameras;
                    bool visible = r.VisibleTo(cameras);
                    if (visible == r.wasVisible) continue;
                    r.wasVisible = visible;
                    Send(go, visible ? "OnBecameVisible" : "OnBecameInvisible");
                    cameras = null;
                }
            }
        }

        internal static void EndOfFrame() {
            while (pendingDestroy.Count > 0) {
                List<Object> batch = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (Object obj in batch) DestroyNow(obj);
            }
            LoadRequestedScenes();
            if (quitRequested && !hasQuit) Quit();
            Input.EndFrame();
        }

        internal static void Pause(bool paused) {
            Broadcast("OnApplicationFocus", !paused);
            Broadcast("OnApplicationPause", paused);
        }

        internal static void Quit() {
            if (hasQuit) return;
            hasQuit = true;
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        #endregion
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal int resumeFrame;
        internal float resumeTime;
        internal Coroutine waitingFor;
        internal AsyncOperation waitingOperation;
        internal string methodName;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction {
        public bool isDone { get; internal set; }
    }
}
