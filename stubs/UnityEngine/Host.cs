// Engine stand-in: the host side. Scenes are registered as builders; Frame runs Start, Update,
// coroutines and Invoke, then destroys (calling OnDestroy) and loads at the end of the frame; Pause
// tells the scripts that the app went to the background or came back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal class Invocation { public MonoBehaviour target; public string method; public float time; }

        public static TextWriter Output = Console.Out;
        public static bool quit;
        public static int errors;
        internal static string pendingScene;
        internal static bool buildingPrefab;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<string, KeyValuePair<string, Action>> scenes = new Dictionary<string, KeyValuePair<string, Action>>(StringComparer.OrdinalIgnoreCase);
        static List<MonoBehaviour> awaking;

        public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

        public static void print(string line) { Output.WriteLine(line); }

        public static void RegisterScene(string name, Action build) { scenes[name] = new KeyValuePair<string, Action>(name, build); }

        // A prefab: an object outside the scene, copied by Instantiate.
        public static GameObject Prefab(string name)
        {
            buildingPrefab = true;
            try { return new GameObject(name); } finally { buildingPrefab = false; }
        }

        public static void Press(Vector3 p) { Input.mousePosition = p; Input.held = Input.down = true; }
        public static void Move(Vector3 p) { Input.mousePosition = p; }
        public static void Release(Vector3 p) { Input.mousePosition = p; Input.held = false; Input.up = true; }
        public static void Key(KeyCode key) { Input.key = key; }

        // During a scene build, inspector values are set before Awake; at run time Awake runs at once.
        internal static void added(MonoBehaviour b)
        {
            behaviours.Add(b);
            if (awaking != null) awaking.Add(b);
            else call(b, "Awake");
        }

        public static void Load(string name)
        {
            KeyValuePair<string, Action> scene;
            if (!scenes.TryGetValue(name, out scene)) { print("Level '" + name + "' couldn't be loaded: it is not a registered scene"); return; }
            foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null && !g.keep) destroy(g);
            coroutines.RemoveAll(c => c.Key.destroyed);
            invokes.RemoveAll(i => i.target.destroyed);
            Application.loadedLevelName = scene.Key;
            print("scene " + scene.Key);
            awaking = new List<MonoBehaviour>();
            try { scene.Value(); }
            finally
            {
                List<MonoBehaviour> built = awaking;
                awaking = null;
                foreach (MonoBehaviour b in built) call(b, "Awake");
            }
        }

        static bool live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.active; }

        // The app sent to the background (true) or brought back (false), between frames.
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in behaviours.FindAll(live)) call(b, "OnApplicationPause", paused);
        }

        // An object activated during a frame updates from the next one.
        public static void Frame()
        {
            List<MonoBehaviour> running = behaviours.FindAll(live);
            foreach (MonoBehaviour b in running) if (!b.started && live(b)) { b.started = true; call(b, "Start"); }
            foreach (MonoBehaviour b in running) if (b.started && live(b)) call(b, "Update");

            foreach (KeyValuePair<MonoBehaviour, IEnumerator> c in coroutines.ToArray())
            {
                // Only a destroyed owner drops a coroutine here; in Unity, deactivating the
                // owner's GameObject also stops its coroutines.
                if (c.Key.destroyed) { coroutines.Remove(c); continue; }
                // Only a pending WWW holds a coroutine back; any other yielded value, including a
                // timed wait or another Coroutine, resumes it on the next frame, whereas Unity
                // waits for that time or routine.
                WWW request = c.Value.Current as WWW;
                if (request != null && !request.isDone) continue;
                bool more = false;
                try { more = c.Value.MoveNext(); } catch (Exception e) { report(e); }
                if (!more) coroutines.Remove(c);
            }
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.time > Time.time + Time.deltaTime / 2) continue;
                invokes.Remove(i);
                if (!i.target.destroyed) call(i.target, i.method);
            }

            foreach (Object o in destroyQueue.ToArray())
            {
                if (o is GameObject g) destroy(g);
                else if (!o.destroyed)
                {
                    Component c = (Component)o;
                    c.gameObject.components.Remove(c);
                    destroy(c);
                }
            }
            destroyQueue.Clear();
            Input.down = Input.up = false;
            Input.key = KeyCode.None;
            // Time advances by exactly deltaTime per frame, whatever the real time taken, whereas
            // Unity advances it by the measured frame duration.
            Time.time += Time.deltaTime;
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                Load(name);
            }
        }

        static void destroy(GameObject g)
        {
            if (g.destroyed) return;
            g.destroyed = true;
            foreach (Component c in g.components) destroy(c);
            objects.Remove(g);
            foreach (Transform child in g.transform.children.ToArray()) destroy(child.gameObject);
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
        }

        static void destroy(Component c)
        {
            c.destroyed = true;
            if (behaviours.Remove(c as MonoBehaviour)) call((MonoBehaviour)c, "OnDestroy");
        }

        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        static void call(MonoBehaviour b, string name, params object[] args)
        {
            string key = b.GetType().FullName + "." + name;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
                methods[key] = m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Array.ConvertAll(args, a => a.GetType()), null);
            if (m == null) return;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { report(e.InnerException); }
        }

        static void report(Exception e)
        {
            errors++;
            string[] trace = (e.StackTrace ?? "").Split('\n');
            print(e.GetType().Name + ": " + e.Message + " " + trace[0].Trim());
        }
    }
}
