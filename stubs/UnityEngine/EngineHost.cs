// Stand-in for the Unity engine's core: the player loop (messages, coroutines, physics, destroys, scene
// loads), Instantiate's cloning, and the serializer's field defaults. The host (the Player, or a test)
// drives it here: it registers the scenes, loads the first one, sets the keys and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Video;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<VideoPlayer> videos = new List<VideoPlayer>();
        static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<(Object obj, float at)> timedDestroys = new List<(Object, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string sceneToLoad;
        static float fixedTime;
        internal static string activeScene = "";
        internal static bool loading;
        internal static bool inFixedStep;

        // Where Debug.Log and the engine's own lines go.
        public static Action<string> Output = Console.WriteLine;
        // Names of the clips that sources played (not looping) since the host last cleared the list.
        public static readonly List<string> SoundsPlayed = new List<string>();
        public static bool QuitRequested { get; internal set; }
        public static string ActiveScene => activeScene;

        // ---------------- host API ----------------

        public static void RegisterScene(string name, Action layOut) => scenes[name] = layOut;

        // Objects made inside the scene's lay-out get their messages (Awake, OnEnable) once it is done.
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action layOut))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToArray())
                DestroyNow(go);
            ProcessDestroys();
            activeScene = name;
            int first = objects.Count;
            loading = true;
            try { layOut(); }
            finally { loading = false; }
            foreach (GameObject go in objects.Skip(first).Where(o => o.transform.parent == null).ToArray())
                if (!go.isDestroyed && go.activeInHierarchy) Activate(go);
            ProcessDestroys();
            Output("[scene] " + name);
        }

        // A prefab: kept outside the scene, not found and not updated until instantiated.
        public static GameObject MarkPrefab(GameObject go)
        {
            go.isPrefab = true;
            return go;
        }

        public static IEnumerable<GameObject> SceneRoots => objects.Where(o => o.transform.parent == null && !o.IsPrefabAsset && !o.isDestroyed).ToArray();

        public static void PressKey(KeyCode key)
        {
            Input.held.Add(key);
            Input.down.Add(key);
        }

        public static void ReleaseKey(KeyCode key) => Input.held.Remove(key);

        public static void PressMouse() => Input.mouseDown = true;

        // Calls a method as the engine calls a script: an exception is logged and play goes on.
        internal static void Invoke(object target, Action call)
        {
            try { call(); }
            catch (Exception e) { LogException(e); }
        }

        // Ends the game's world: every object is destroyed and the engine's clocks start again.
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToArray())
                DestroyNow(go);
            ProcessDestroys();
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            videos.Clear();
            toStart.Clear();
            timedDestroys.Clear();
            Physics2D.Clear();
            UI.Selectable.all.Clear();
            Input.held.Clear();
            Input.down.Clear();
            Input.mouseDown = false;
            SoundsPlayed.Clear();
            sceneToLoad = null;
            activeScene = "";
            QuitRequested = false;
            Time.timeScale = 1f;
            Time.time = Time.unscaledTime = Time.unscaledDeltaTime = Time.scaledDelta = fixedTime = 0f;
            Time.frameCount = 0;
            PlayerPrefs.Reload();
        }

        // One frame: Start, the fixed steps with their physics, Update, coroutines, LateUpdate, the end of the
        // frame, then the destroys and the scene load that were asked for.
        public static void Frame(float unscaledDelta = 1f / 60f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = unscaledDelta;
            Time.unscaledTime += unscaledDelta;
            Time.scaledDelta = unscaledDelta * Time.timeScale;
            Time.time += Time.scaledDelta;

            RunStarts();
            while (fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                fixedTime += Time.fixedDeltaTime;
                inFixedStep = true;
                try
                {
                    foreach (MonoBehaviour b in behaviours.ToArray())
                        if (b.messages.FixedUpdate != null && Runs(b)) Call(b, b.messages.FixedUpdate);
                    Physics2D.Step();
                }
                finally { inFixedStep = false; }
                RunStarts();
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.messages.Update != null && Runs(b)) Call(b, b.messages.Update);
            foreach (VideoPlayer v in videos.ToArray())
                Invoke(v, v.Tick);
            ResumeCoroutines(endOfFrame: false);
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.messages.LateUpdate != null && Runs(b)) Call(b, b.messages.LateUpdate);
            ResumeCoroutines(endOfFrame: true);

            foreach (var timed in timedDestroys.Where(t => t.at <= Time.time).ToArray())
            {
                timedDestroys.Remove(timed);
                toDestroy.Add(timed.obj);
            }
            ProcessDestroys();
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                LoadScene(name);
            }
            Input.down.Clear();
            Input.mouseDown = false;
        }

        // ---------------- messages ----------------

        // The message methods of a script's type, filled by name (any access).
#pragma warning disable CS0649
        internal sealed class Messages
        {
            public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy,
                OnTriggerEnter2D, OnTriggerStay2D, OnTriggerExit2D, OnCollisionEnter2D, OnCollisionStay2D, OnCollisionExit2D;
        }
#pragma warning restore CS0649

        static readonly Dictionary<Type, Messages> messageCache = new Dictionary<Type, Messages>();

        static Messages MessagesOf(Type type)
        {
            if (messageCache.TryGetValue(type, out Messages m)) return m;
            m = new Messages();
            foreach (FieldInfo f in typeof(Messages).GetFields())
            {
                int arity = f.Name.StartsWith("OnTrigger") || f.Name.StartsWith("OnCollision") ? 1 : 0;
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == f.Name && x.GetParameters().Length == arity);
                    if (method == null) continue;
                    f.SetValue(m, method);
                    break;
                }
            }
            return messageCache[type] = m;
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour m)
            {
                m.messages = MessagesOf(m.GetType());
                behaviours.Add(m);
            }
            else if (c is Collider2D col) Physics2D.colliders.Add(col);
            else if (c is Rigidbody2D rb) Physics2D.bodies.Add(rb);
        }

        static void Unregister(Component c)
        {
            if (c is MonoBehaviour m)
            {
                behaviours.Remove(m);
                toStart.Remove(m);
                foreach (Coroutine co in coroutines)
                    if (co.owner == (object)m) co.done = true;
            }
            else if (c is Collider2D col) Physics2D.colliders.Remove(col);
            else if (c is Rigidbody2D rb) Physics2D.bodies.Remove(rb);
            if (c is VideoPlayer v) videos.Remove(v);
        }

        static bool Runs(MonoBehaviour b) => b.started && !b.isDestroyed && b.enabledField && b.gameObject.activeInHierarchy;

        internal static void Call(MonoBehaviour b, MethodInfo method, object arg = null)
        {
            if (method == null) return;
            Invoke(b, method, arg == null ? null : new[] { arg });
        }

        internal static void Invoke(object target, MethodInfo method, object[] args)
        {
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        static void LogException(Exception e)
        {
            string where = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim() ?? "";
            Output("Exception: " + e.GetType().Name + ": " + e.Message + " " + where);
        }

        static void RunStarts()
        {
            while (true)
            {
                MonoBehaviour next = toStart.FirstOrDefault(b => b.enabledField && b.gameObject.activeInHierarchy);
                if (next == null) return;
                toStart.Remove(next);
                next.started = true;
                Call(next, next.messages.Start);
            }
        }

        // The object has just become active in the hierarchy: Awake and OnEnable, down its children.
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (go.isDestroyed || !go.activeInHierarchy) return;
                if (c is Behaviour b && !b.isDestroyed) OnBehaviourActivated(b);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelfField && go.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void OnBehaviourActivated(Behaviour b)
        {
            if (b is MonoBehaviour m && !m.awoken)
            {
                m.awoken = true;
                toStart.Add(m);
                Call(m, m.messages.Awake);
            }
            if (!b.enabledField || b.isDestroyed || !b.gameObject.activeInHierarchy) return;
            b.EngineEnable();
            if (b is MonoBehaviour mb) Call(mb, mb.messages.OnEnable);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelfField) Deactivate(child.gameObject);
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b && b.enabledField) OnBehaviourDeactivated(b);
            foreach (Coroutine co in coroutines)
                if (co.owner != null && co.owner.gameObject == (object)go) co.done = true;
        }

        internal static void OnBehaviourDeactivated(Behaviour b)
        {
            if (b is MonoBehaviour m)
            {
                if (!m.awoken) return;
                Call(m, m.messages.OnDisable);
            }
            b.EngineDisable();
        }

        // ---------------- coroutines ----------------

        internal static void Step(Coroutine c)
        {
            bool moved;
            try { moved = c.routine.MoveNext(); }
            catch (Exception e)
            {
                LogException(e);
                moved = false;
            }
            if (!moved)
            {
                c.done = true;
                return;
            }
            object y = c.routine.Current;
            c.sinceFrame = Time.frameCount;
            c.waitFor = y is IEnumerator nested ? c.owner.StartCoroutine(nested) : y;
            if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
            if (y is WaitForSecondsRealtime r) c.resumeAt = Time.unscaledTime + r.seconds;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || (c.waitFor is WaitForEndOfFrame) != endOfFrame) continue;
                bool ready = c.waitFor switch
                {
                    WaitForSeconds _ => Time.time >= c.resumeAt && Time.frameCount > c.sinceFrame,
                    WaitForSecondsRealtime _ => Time.unscaledTime >= c.resumeAt && Time.frameCount > c.sinceFrame,
                    Coroutine inner => inner == null || inner.done,
                    WaitForEndOfFrame _ => true,
                    _ => Time.frameCount > c.sinceFrame,
                };
                if (ready) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---------------- destroy and scenes ----------------

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (t > 0f) timedDestroys.Add((obj, Time.time + t));
            else toDestroy.Add(obj);
        }

        internal static void RequestScene(string name) => sceneToLoad = name;

        static void ProcessDestroys()
        {
            while (toDestroy.Count > 0)
            {
                Object obj = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.isDestroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.enabledField && c.gameObject.activeInHierarchy) OnBehaviourDeactivated(b);
                if (c is MonoBehaviour m && m.awoken) Call(m, m.messages.OnDestroy);
                c.gameObject.components.Remove(c);
                Unregister(c);
                c.isDestroyed = true;
            }
            else obj.isDestroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
                DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour m && m.awoken) Call(m, m.messages.OnDestroy);
                Unregister(c);
                c.isDestroyed = true;
            }
            go.isDestroyed = true;
            objects.Remove(go);
        }

        // ---------------- Instantiate and serialized fields ----------------

        internal static T Instantiate<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CreateShell(source, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            clone.name = source.name + "(Clone)";
            if (parent != null) clone.transform.SetParent(parent, false);
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            if (clone.activeInHierarchy && !loading) Activate(clone);
            return (T)map[original];
        }

        static GameObject CreateShell(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            {
                tag = source.tag,
                layer = source.layer,
                activeSelfField = source.activeSelfField
            };
            Transform from = source.transform, to = go.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            map[source] = go;
            map[from] = to;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (copy is Behaviour b) b.enabledField = ((Behaviour)c).enabledField;
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in from.children)
                CreateShell(child.gameObject, map).transform.SetParent(to, false);
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        // The fields Unity's serializer keeps: in the game's types, public or [SerializeField] fields of a
        // serializable type; in the engine's own types, every field not marked [NonSerialized].
        static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] fields)) return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                 && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (engine || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType)) list.Add(f);
                }
            }
            return fieldCache[type] = list.ToArray();
        }

        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || t.IsArray && Serializable(t.GetElementType())
            || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0])
            || t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true;

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                f.SetValue(to, CloneValue(f.GetValue(from), map));
        }

        static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object copy) ? copy : o;
                case string _: return value;
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CloneValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(CloneValue(item, map));
                    return newList;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || !type.IsSerializable || type.Namespace?.StartsWith("System") == true) return value;
            object clone = type.IsValueType ? value : Activator.CreateInstance(type, true);
            CopyFields(value, clone, map);
            return clone;
        }

        // As Unity's serializer leaves them: null lists, arrays, strings and [Serializable] classes in the
        // game's serialized fields become empty instances.
        internal static void FillSerializedDefaults(object target)
        {
            if (target.GetType().Assembly == typeof(Object).Assembly) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null || f.FieldType.IsValueType || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                object empty = f.FieldType == typeof(string) ? "" : f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0)
                    : Activator.CreateInstance(f.FieldType, true);
                if (!f.FieldType.IsArray && f.FieldType != typeof(string) && !f.FieldType.IsGenericType) FillSerializedDefaults(empty);
                f.SetValue(target, empty);
            }
        }
    }
}
