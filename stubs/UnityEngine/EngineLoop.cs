// Stand-in for the Unity engine's player loop, written from the game's calls: scene loading through
// the builders the host registers, Awake/Start/FixedUpdate/Update/LateUpdate/OnDestroy, coroutines,
// Destroy at the end of the frame, Instantiate, and a fixed game-time step so runs repeat exactly.
// Errors in a script are logged and the frame goes on, as in Unity. Rendering is left out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Component> toAwake = new List<Component>();
        internal static int building;
        static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static AsyncOperation loading;
        static int pendingLoad = -1;
        internal static int activeScene;
        internal static int frame;
        public static readonly List<string> errors = new List<string>();

        public static void RegisterScene(int buildIndex, Action build) { scenes[buildIndex] = build; }

        // a new run of the player: every object goes, time starts again
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); components.Clear(); coroutines.Clear(); destroyQueue.Clear();
            scenes.Clear(); errors.Clear();
            loading = null; pendingLoad = -1; frame = 0; Time.time = 0;
        }

        // prefabs are assets: outside the scene, not run, not found
        public static void MakeAsset(GameObject go)
        {
            go.asset = true;
            foreach (Component c in go.GetComponentsInChildren<Component>()) components.Remove(c);
            foreach (Transform t in go.GetComponentsInChildren<Transform>()) { t.gameObject.asset = true; objects.Remove(t.gameObject); }
        }

        internal static Component Attach(GameObject go, Component c)
        {
            c.owner = go;
            go.components.Add(c);
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                mb.update = Message(mb, "Update");
                mb.lateUpdate = Message(mb, "LateUpdate");
                mb.fixedUpdate = Message(mb, "FixedUpdate");
            }
            if (building > 0) toAwake.Add(c);
            return c;
        }

        static MethodInfo Find(Type type, string name, int args)
        {
            for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args) return m;
            return null;
        }

        static Action Message(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name, 0);
            return m == null ? null : (Action)Delegate.CreateDelegate(typeof(Action), mb, m);
        }

        internal static object Send(Component c, string name, params object[] args)
        {
            MethodInfo m = c is MonoBehaviour ? Find(c.GetType(), name, args.Length) : null;
            if (m == null) return null;
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { Log(e.InnerException); return null; }
        }

        static void Log(Exception e)
        {
            errors.Add(e.ToString());
            Console.Error.WriteLine(e);
        }

        // as a scene gives them: public arrays and lists empty, strings empty
        internal static void EmptyDefaults(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) != null || f.IsInitOnly) continue;
                if (f.FieldType == typeof(string)) f.SetValue(c, "");
                else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }

        internal static void Awake(Component c)
        {
            c.owner.awake = true;
            Send(c, "Awake");
        }

        internal static void AwakeAll(GameObject go)
        {
            if (building > 0 || go.asset || !go.activeInHierarchy) return;
            foreach (Component c in go.GetComponentsInChildren<Component>())
                if (!c.gameObject.awake) { toAwake.Add(c); }
            RunAwake();
        }

        static void RunAwake()
        {
            List<Component> list = new List<Component>(toAwake);
            toAwake.Clear();
            foreach (Component c in list) c.owner.awake = true;
            foreach (Component c in list)
                if (Object.Alive(c) && !c.owner.asset && c.gameObject.activeInHierarchy) Send(c, "Awake");
                else c.owner.awake = false;
        }

        internal static void StopInactive()
        {
            foreach (Coroutine c in coroutines)
                if (!c.owner.gameObject.activeInHierarchy) c.stopped = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine, startFrame = frame };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Log(e); more = false; }
            if (!more || c.stopped) { c.stopped = true; coroutines.Remove(c); return; }
            WaitForSeconds w = c.routine.Current as WaitForSeconds;
            c.resumeTime = w != null ? Time.time + w.seconds : 0;
        }

        static bool Runs(MonoBehaviour b)
        {
            return Object.Alive(b) && b.enabled && !b.owner.asset && b.gameObject.activeInHierarchy;
        }

        static void Each(MonoBehaviour[] list, Func<MonoBehaviour, Action> pick)
        {
            foreach (MonoBehaviour b in list)
            {
                Action a = pick(b);
                if (a == null || !b.started || !Runs(b)) continue;
                try { a(); }
                catch (Exception e) { Log(e); }
            }
        }

        /// <summary>
        /// Each frame adds exactly deltaTime to the game time and runs FixedUpdate exactly once
        /// with that same step. In Unity, frame time varies and FixedUpdate may run zero or several
        /// times in a frame.
        /// </summary>
        public static void Frame()
        {
            frame++;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb) list.Add(mb);
            MonoBehaviour[] all = list.ToArray();
            foreach (MonoBehaviour b in all)
            {
                if (b.started || !Runs(b)) continue;
                b.started = true;
                if (Send(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
            }
            Each(all, b => b.fixedUpdate);
            Physics.Step(Time.deltaTime);
            Each(all, b => b.update);
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.startFrame == frame) continue;
                if (c.stopped || !Object.Alive(c.owner) || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                if (Time.time >= c.resumeTime) Step(c);
            }
            Each(all, b => b.lateUpdate);
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            foreach (Object o in destroyQueue.ToArray())
            {
                if (o is GameObject go) DestroyNow(go);
                else if (o is Component c && Object.Alive(c)) { c.owner.components.Remove(c); Gone(c); }
            }
            destroyQueue.Clear();
            if (loading != null)
            {
                // Progress here rises by a fixed 0.3 each frame up to 0.9, so activation comes at
                // the third frame's end; in Unity, progress follows the real loading work.
                loading.progress = Mathf.Min(0.9f, loading.progress + 0.3f);
                if (loading.progress >= 0.9f && loading.allowSceneActivation)
                {
                    AsyncOperation op = loading;
                    loading = null;
                    Load(op.sceneIndex);
                    op.progress = 1.0f;
                    op.isDone = true;
                }
            }
            if (pendingLoad >= 0) { int n = pendingLoad; pendingLoad = -1; Load(n); }
        }

        static void Gone(Component c)
        {
            if (c.destroyed) return;
            Send(c, "OnDestroy");
            c.destroyed = true;
            components.Remove(c);
        }

        internal static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToArray()) Gone(c);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static void LoadLater(int index) { pendingLoad = index; }

        internal static AsyncOperation LoadAsync(int index)
        {
            loading = new AsyncOperation { sceneIndex = index };
            return loading;
        }

        // destroys the scene but what is kept, and builds the new one as Unity would from its file
        public static void Load(int index)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keep) DestroyNow(go);
            activeScene = index;
            building++;
            try { scenes[index](); }
            finally { building--; }
            RunAwake();
        }

        // Instantiate: the hierarchy with what Unity serializes, references inside pointing at the copy
        internal static Object Clone(GameObject source, Object original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            if (building == 0) AwakeAll(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(true) { name = source.name, tag = source.tag };
            go.SetActiveSilently(source.activeSelf);
            map[source] = go;
            foreach (Component c in source.components)
                map[c] = Attach(go, (Component)Activator.CreateInstance(c.GetType()));
            go.transform = (Transform)map[source.transform];
            if (parent != null) { go.transform.parentTransform = parent; parent.children.Add(go.transform); }
            objects.Add(go);
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Namespace != null && (t.Namespace.StartsWith("UnityEngine") || t.Namespace == "TextFx");
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || (!engine && !f.IsPublic)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            // A List is returned as the same object, so a clone shares its lists with the source,
            // unlike Unity, which gives the copy its own serialized lists; only arrays are copied
            // here.
            return value;
        }
    }

    public static class Time
    {
        public static float deltaTime = 0.02f;
        public static float time;
    }

    public enum RuntimePlatform { LinuxPlayer, WebGLPlayer }

    public static class Application
    {
        /// <summary>
        /// A fixed platform value here, whereas Unity reports the platform the player really runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate;
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0 at every start, so sequences repeat from run to run; Unity seeds its
        /// generator differently on each launch.
        /// </summary>
        static System.Random random = new System.Random(0);
        public static void InitState(int seed) { random = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
        public static int RandomRange(int min, int max) { return Range(min, max); }
    }

    // kept in a file, so saved progress is there at the next start
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";

        static Dictionary<string, string> Read()
        {
            Dictionary<string, string> prefs = new Dictionary<string, string>();
            if (System.IO.File.Exists(path))
                foreach (string line in System.IO.File.ReadAllLines(path))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0) prefs[line.Substring(0, eq)] = line.Substring(eq + 1);
                }
            return prefs;
        }

        public static int GetInt(string key, int defaultValue)
        {
            string v;
            return Read().TryGetValue(key, out v) ? int.Parse(v) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value.ToString();
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> p in prefs) lines.Add(p.Key + "=" + p.Value);
            System.IO.File.WriteAllLines(path, lines);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { buildIndex = EngineLoop.activeScene }; }
        public static void LoadScene(int sceneBuildIndex) { EngineLoop.LoadLater(sceneBuildIndex); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return EngineLoop.LoadAsync(sceneBuildIndex); }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;
        public float progress;
        public bool isDone;
        public bool allowSceneActivation = true;
    }
}
