// Stand-in for the game engine: the part that runs the scripts. It keeps the live objects, runs the
// frames (Start, FixedUpdate, physics, Update, Invokes, coroutines, Destroys), the lifecycle
// messages, Instantiate's copies and the scenes. The members marked "Host" are for example/ and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances exactly 0.02 s in this stub, with game time scaled by
        /// Time.timeScale. In Unity, frame lengths vary and only the fixed step defaults to 0.02 s.
        /// </summary>
        public const float FrameTime = 0.02f;
        private const double Epsilon = 1e-6;

        private static readonly List<GameObject> liveObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        private static readonly List<GameObject> pendingDestroys = new List<GameObject>();
        private static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>(new ByReference());
        private static readonly Dictionary<Type, FieldInfo[]> publicFields = new Dictionary<Type, FieldInfo[]>();

        private static bool building;
        private static bool inFrame;
        private static int pendingScene = -1;
        private static bool anyDestroyed;
        internal static double time;
        internal static double realtime;

        /// <summary>Host: frames run so far.</summary>
        public static long Frame { get; private set; }

        /// <summary>Host: build index of the loaded scene, -1 before the first load.</summary>
        public static int ActiveScene { get; private set; } = -1;

        /// <summary>Host: exceptions that scripts threw, as the engine would log them.</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>Host: the live objects, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects => liveObjects.Where(o => o.IsLive);

        /// <summary>Host: makes an asset (a prefab or a part of one): its scripts never run.</summary>
        public static GameObject Prefab(string name, GameObject parent = null)
        {
            GameObject prefab = new GameObject(name, true);
            if (parent != null) prefab.transform.SetParent(parent.transform);
            return prefab;
        }

        /// <summary>Host: the builder that makes the objects of a scene.</summary>
        public static void RegisterScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        /// <summary>Host: forgets every object, scene, time, input and saved value.</summary>
        public static void Reset()
        {
            Unload();
            scenes.Clear();
            Errors.Clear();
            ActiveScene = -1;
            Frame = 0;
            time = realtime = 0;
            Time.timeScale = 1;
            Input.Clear();
            PlayerPrefs.DeleteAll();
            Application.HasQuit = false;
        }

        /// <summary>Host: runs whole frames for the given seconds, or until a script quits.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime) && !Application.HasQuit; i++) Step();
        }

        /// <summary>Host: runs one frame.</summary>
        public static void Step()
        {
            inFrame = true;
            Frame++;
            time += FrameTime * Time.timeScale;
            realtime += FrameTime;
            foreach (AsyncOperation load in loads)
                if (load.startFrame < Frame) load.progress = 0.9f;

            int count = behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            // FixedUpdate and physics run once per frame whenever timeScale is above 0. Unity
            // instead runs them once per fixed step of scaled time, which can be zero or several
            // times in a frame.
            if (Time.timeScale > 0)
            {
                ForEachStarted("FixedUpdate");
                Physics2D.Step();
            }
            ForEachStarted("Update");
            RunInvokes();
            RunCoroutines();
            RunDestroys();
            inFrame = false;

            AsyncOperation ready = loads.FirstOrDefault(l => l.progress >= 0.9f && l.allowSceneActivation);
            if (ready != null)
            {
                ready.isDone = true;
                ready.progress = 1;
                pendingScene = ready.sceneBuildIndex;
            }
            if (pendingScene >= 0)
            {
                int scene = pendingScene;
                pendingScene = -1;
                LoadNow(scene);
            }
            Input.EndFrame();
        }

        private static bool Runs(MonoBehaviour b) => b.enabled && b.awoken && b.gameObject.IsLive && b.gameObject.activeInHierarchy;

        private static void ForEachStarted(string message)
        {
            int count = behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.started && Runs(b)) Call(b, message);
            }
        }

        // ---- scenes ----

        internal static void RequestLoad(int buildIndex)
        {
            // Outside a frame the scene loads at once here. Unity's SceneManager.LoadScene
            // finishes loading on the next frame.
            if (inFrame) pendingScene = buildIndex;
            else LoadNow(buildIndex);
        }

        internal static AsyncOperation RequestLoadAsync(int buildIndex)
        {
            AsyncOperation load = new AsyncOperation { sceneBuildIndex = buildIndex, startFrame = Frame };
            loads.Add(load);
            return load;
        }

        private static void Unload()
        {
            foreach (GameObject o in liveObjects) o.destroyed = true;
            liveObjects.Clear();
            behaviours.Clear();
            colliders.Clear();
            bodies.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            loads.Clear();
            Physics2D.Clear();
        }

        private static void LoadNow(int buildIndex)
        {
            Unload();
            ActiveScene = buildIndex;
            building = true;
            try { scenes[buildIndex](); }
            finally { building = false; }
            // Awake and OnEnable wait until every object of the scene exists.
            foreach (GameObject o in liveObjects.ToArray())
            {
                if (!o.IsLive || !o.activeInHierarchy) continue;
                foreach (Component c in o.components.ToArray())
                    if (c is MonoBehaviour b && !b.awoken && o.activeInHierarchy) Wake(b);
            }
        }

        // ---- objects and lifecycle ----

        internal static void AddLive(GameObject o) => liveObjects.Add(o);

        internal static void AddLive(Component c)
        {
            if (c is MonoBehaviour b && (Find(b.GetType(), "Start", 0) != null || Find(b.GetType(), "Update", 0) != null || Find(b.GetType(), "FixedUpdate", 0) != null))
                behaviours.Add(b);
            else if (c is MonoBehaviour idle) idle.started = true;
            if (c is Collider2D collider) colliders.Add(collider);
            if (c is Rigidbody2D body) bodies.Add(body);
        }

        /// <summary>Awake once, then OnEnable when the behaviour is enabled.</summary>
        internal static void Wake(MonoBehaviour b)
        {
            if (b == null || building) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static void Activate(GameObject o)
        {
            if (building) return;
            foreach (Component c in o.components.ToArray())
                if (c is MonoBehaviour b && o.activeInHierarchy) Wake(b);
            foreach (Transform child in o.transform.children.ToArray())
                if (child.gameObject.activeSelf && child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        /// <summary>Coroutines stop and bodies come to rest on objects that are no longer active.</summary>
        internal static void Deactivate(GameObject o)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner != null && (!c.owner.gameObject.activeInHierarchy || !c.owner.gameObject.IsLive)) c.owner = null;
            StopBodies(o);
        }

        private static void StopBodies(GameObject o)
        {
            Rigidbody2D body = o.GetComponent<Rigidbody2D>();
            if (body != null) body.velocity = Vector2.zero;
            foreach (Transform child in o.transform.children) StopBodies(child.gameObject);
        }

        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            List<(Component from, Component to)> pairs = new List<(Component, Component)>();
            GameObject copy = CopyTree(original, null, map, pairs);
            copy.name = original.name + "(Clone)";
            foreach ((Component from, Component to) in pairs) CopyFields(from, to, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // The root copy is always active in this stub. Unity's Instantiate keeps the
            // original's active state, so an inactive prefab gives an inactive clone.
            copy.active = true;
            Activate(copy);
            return copy;
        }

        private static GameObject CopyTree(GameObject original, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            GameObject copy = new GameObject(original.name, false) { tag = original.tag, layer = original.layer };
            copy.active = parent != null && original.activeSelf;
            if (parent != null)
            {
                copy.transform.SetParent(parent);
                copy.transform.localPosition = original.transform.localPosition;
                copy.transform.localRotation = original.transform.localRotation;
            }
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                Component made = (Component)Activator.CreateInstance(c.GetType());
                copy.AttachComponent(made);
                map[c] = made;
                pairs.Add((c, made));
            }
            foreach (Transform child in original.transform.children)
                CopyTree(child.gameObject, copy.transform, map, pairs);
            return copy;
        }

        private static FieldInfo[] PublicFields(Type type)
        {
            if (!publicFields.TryGetValue(type, out FieldInfo[] fields))
                publicFields[type] = fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance);
            return fields;
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            // Only public fields are copied here. Unity's Instantiate also copies private fields
            // marked SerializeField and leaves out fields of types it cannot serialize.
            foreach (FieldInfo field in PublicFields(from.GetType()))
                if (!field.IsInitOnly) field.SetValue(to, CopyValue(field.GetValue(from), map));
        }

        /// <summary>References into the copied hierarchy point to the copy; lists and plain data are copied.</summary>
        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object reference:
                    return map.TryGetValue(reference, out object mapped) ? mapped : reference;
                case Array array:
                    Array arrayCopy = (Array)array.Clone();
                    for (int i = 0; i < arrayCopy.Length; i++) arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                    return arrayCopy;
                case IList list when value.GetType().IsGenericType:
                    IList listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) listCopy.Add(CopyValue(item, map));
                    return listCopy;
            }
            Type type = value.GetType();
            if (type.IsClass && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(type);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        internal static void Destroy(Object target)
        {
            // Destroying a component destroys its whole GameObject in this stub. In Unity, Destroy
            // on a component removes only that component.
            GameObject o = target as GameObject ?? (target as Component)?.gameObject;
            if (o != null && o.IsLive) pendingDestroys.Add(o);
        }

        private static void RunDestroys()
        {
            if (pendingDestroys.Count > 0)
            {
                foreach (GameObject o in pendingDestroys.ToArray())
                {
                    if (!o.IsLive) continue;
                    o.transform.parent?.children.Remove(o.transform);
                    MarkDestroyed(o);
                }
                pendingDestroys.Clear();
                foreach (Coroutine c in coroutines)
                    if (c.owner != null && !c.owner.gameObject.IsLive) c.owner = null;
            }
            if (anyDestroyed)
            {
                anyDestroyed = false;
                liveObjects.RemoveAll(o => !o.IsLive);
                behaviours.RemoveAll(b => !b.gameObject.IsLive);
                colliders.RemoveAll(c => !c.gameObject.IsLive && Forgotten(c));
                bodies.RemoveAll(b => !b.gameObject.IsLive);
            }
        }

        private static bool Forgotten(Collider2D c)
        {
            Physics2D.Forget(c);
            return true;
        }

        private static void MarkDestroyed(GameObject o)
        {
            o.destroyed = true;
            anyDestroyed = true;
            foreach (Transform child in o.transform.children) MarkDestroyed(child.gameObject);
        }

        // ---- messages ----

        private static MethodInfo Find(Type type, string name, int argumentCount)
        {
            if (methods.TryGetValue((type, name, argumentCount), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argumentCount);
            methods[(type, name, argumentCount)] = found;
            return found;
        }

        private static void Call(MonoBehaviour b, string name, params object[] arguments)
        {
            MethodInfo method = Find(b.GetType(), name, arguments.Length);
            if (method == null) return;
            try { method.Invoke(b, arguments); }
            catch (TargetInvocationException e)
            {
                string error = $"{b.GetType().Name}.{name} on {b.name}: {e.InnerException?.GetType().Name}: {e.InnerException?.Message}";
                Errors.Add(error);
                Console.Error.WriteLine(error);
            }
        }

        /// <summary>Calls the method by name on every script of an active object, private ones too.</summary>
        internal static void Send(GameObject o, string name, object[] arguments)
        {
            if (!o.IsLive || !o.activeInHierarchy) return;
            int count = o.components.Count;
            for (int i = 0; i < count && i < o.components.Count; i++)
                if (o.components[i] is MonoBehaviour b) Call(b, name, arguments);
        }

        internal static bool Receives(GameObject o, string name)
        {
            foreach (Component c in o.components)
                if (c is MonoBehaviour b && Find(b.GetType(), name, 1) != null) return true;
            return false;
        }

        /// <summary>Message names are literals, so the method cache compares them by reference (fast).</summary>
        private sealed class ByReference : IEqualityComparer<(Type, string, int)>
        {
            public bool Equals((Type, string, int) a, (Type, string, int) b) =>
                a.Item1 == b.Item1 && ReferenceEquals(a.Item2, b.Item2) && a.Item3 == b.Item3;

            public int GetHashCode((Type, string, int) key) =>
                HashCode.Combine(key.Item1, System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(key.Item2), key.Item3);
        }

        // ---- invokes and coroutines ----

        internal static void Invoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, time + delay));

        private static void RunInvokes()
        {
            List<(MonoBehaviour owner, string method, double due)> due = invokes.Where(i => time + Epsilon >= i.due).ToList();
            if (due.Count == 0) return;
            invokes.RemoveAll(i => time + Epsilon >= i.due);
            foreach ((MonoBehaviour owner, string method, double _) in due)
                if (owner.gameObject.IsLive) Call(owner, method);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            if (!owner.gameObject.IsLive || !owner.gameObject.activeInHierarchy)
            {
                Errors.Add($"Coroutine couldn't be started because {owner.name} is inactive");
                return c;
            }
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        private static void Advance(Coroutine c)
        {
            bool running;
            try { running = c.routine.MoveNext(); }
            catch (Exception e)
            {
                Errors.Add($"{c.owner?.GetType().Name} coroutine: {e.GetType().Name}: {e.Message}");
                Console.Error.WriteLine(Errors[Errors.Count - 1]);
                running = false;
            }
            if (!running)
            {
                c.owner = null;
                return;
            }
            c.resumeFrame = Frame + 1;
            c.realtime = c.routine.Current is WaitForSecondsRealtime;
            // Any other yielded value resumes on the next frame, including another coroutine or an
            // IEnumerator. Unity waits for a yielded coroutine to finish.
            c.resumeTime = c.routine.Current switch
            {
                WaitForSeconds wait => time + wait.seconds,
                WaitForSecondsRealtime wait => realtime + wait.seconds,
                _ => double.MinValue,
            };
        }

        private static void RunCoroutines()
        {
            int count = coroutines.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine c = coroutines[i];
                if (c.owner != null && Frame >= c.resumeFrame && (c.realtime ? realtime : time) + Epsilon >= c.resumeTime) Advance(c);
            }
            coroutines.RemoveAll(c => c.owner == null);
        }
    }
}
