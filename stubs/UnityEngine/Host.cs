// Stand-in for the Unity host: the frame loop, scene loading, assets, coroutines and messages.
// Not Unity's code. Its public members are the host's part, for the example and the tests alone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Scene builders by scene name; a builder makes the scene's objects in code.</summary>
        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>The project's layer names, by layer number.</summary>
        public static string[] Layers = new string[32];
        /// <summary>The scene loaded last.</summary>
        public static string Scene;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static System.Random random = new System.Random();
        internal static bool loading;
        internal static bool stepping;
        internal static string pendingScene;
        internal static int step;
        internal static float time;
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Puts everything back to empty.</summary>
        public static void Reset()
        {
            objects.ForEach(g => g.destroyed = true);
            behaviours.ForEach(b => b.destroyed = true);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            assets.Clear();
            contacts.Clear();
            Scenes.Clear();
            Layers = new string[32];
            Scene = pendingScene = null;
            step = 0;
            time = 0;
            Time.deltaTime = 0;
            Input.Clear();
            PlayerPrefs.DeleteAll();
            Seed(0);
        }

        public static void Seed(int seed)
        {
            random = new System.Random(seed);
        }

        /// <summary>Registers an asset under a Resources path.</summary>
        public static T Asset<T>(string path, T asset) where T : Object
        {
            if (asset is GameObject go)
            {
                go.asset = true;
            }
            assets[path] = asset;
            return asset;
        }

        /// <summary>A new prefab registered under path, named after its last part.</summary>
        public static GameObject Prefab(string path)
        {
            GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            return Asset(path, go);
        }

        /// <summary>Sets the touch that Input reports until the end of the next step.</summary>
        public static void Touch(Vector2 position)
        {
            Input.touches.Add(new Touch { position = position });
        }

        public static void Key(KeyCode key)
        {
            Input.keys.Add(key);
        }

        public static void Click()
        {
            Input.mouseDown = true;
        }

        /// <summary>Runs count frames of dt seconds each.</summary>
        public static void Step(float dt = 0.02f, int count = 1)
        {
            for (int i = 0; i < count; i++)
            {
                Frame(dt);
            }
        }

        /// <summary>Runs frames of dt until seconds have passed.</summary>
        public static void Run(float seconds, float dt = 0.02f)
        {
            Step(dt, (int)Math.Ceiling(seconds / dt - 1e-4));
        }

        static void Frame(float dt)
        {
            stepping = true;
            step++;
            time += dt;
            Time.deltaTime = dt;
            foreach (MonoBehaviour b in Running())
            {
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in Running())
            {
                if (b.started && Runs(b))
                {
                    Send(b, "Update");
                }
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (coroutines.Contains(c) && c.startedStep != step && time >= c.resumeAt - 1e-4f)
                {
                    try
                    {
                        Advance(c);
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e);
                    }
                }
            }
            // Physics advances once per frame, after Update and coroutines, by the frame's own dt;
            // Unity steps physics at a fixed timestep before Update.
            Physics2D.Simulate(dt);
            stepping = false;
            Input.Clear();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                Load(scene);
            }
        }

        static List<MonoBehaviour> Running()
        {
            return behaviours.Where(b => b.gameObject.InScene).ToList();
        }

        static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.InScene && b.gameObject.activeInHierarchy;
        }

        internal static IEnumerable<GameObject> Live()
        {
            return objects.Where(g => g.InScene);
        }

        internal static void Load(string scene)
        {
            if (stepping)
            {
                pendingScene = scene;
                return;
            }
            foreach (GameObject go in Live().ToList())
            {
                if (!go.root.kept && go.InScene)
                {
                    Destroy(go);
                }
            }
            List<MonoBehaviour> keptBehaviours = Running();
            Scene = scene;
            int before = objects.Count;
            loading = true;
            try
            {
                Scenes[scene]();
            }
            finally
            {
                loading = false;
            }
            Activate(objects.Skip(before).Where(g => g.InScene && g.activeInHierarchy).ToList());
            foreach (MonoBehaviour b in keptBehaviours)
            {
                // The level index passed here is the scene's place among the registered builders,
                // whereas Unity passes the build index.
                Send(b, "OnLevelWasLoaded", Array.IndexOf(Scenes.Keys.ToArray(), scene));
            }
        }

        internal static void Activate(List<GameObject> gameObjects)
        {
            foreach (GameObject go in gameObjects)
            {
                foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
                {
                    Awaken(b);
                }
            }
        }

        internal static void Awaken(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed)
            {
                Send(b, "OnEnable");
            }
        }

        internal static Object Instantiate(Object original)
        {
            GameObject source = (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<GameObject> made = new List<GameObject>();
            foreach (GameObject go in source.Subtree())
            {
                GameObject copy = (GameObject)go.Copy();
                map[go] = copy;
                made.Add(copy);
                copy.components = go.components.Select(c => (Component)c.Copy()).ToList();
                for (int i = 0; i < go.components.Count; i++)
                {
                    map[go.components[i]] = copy.components[i];
                }
            }
            foreach (Object copy in map.Values.ToList())
            {
                Remap(copy, map);
            }
            GameObject root = (GameObject)map[source];
            root.asset = false;
            root.kept = false;
            root.name = source.name + "(Clone)";
            root.transform.parentTransform = null;
            objects.AddRange(made);
            foreach (MonoBehaviour b in made.SelectMany(g => g.GetComponents<MonoBehaviour>()))
            {
                b.awoken = b.started = false;
                behaviours.Add(b);
            }
            // During a scene build, Awake and OnEnable wait for Load's Activate; Unity calls Awake
            // as soon as an object is instantiated.
            if (!loading)
            {
                Activate(made.Where(g => g.activeInHierarchy).ToList());
            }
            return root;
        }

        /// <summary>Points the copy's fields that refer inside the original at the copies.</summary>
        static void Remap(object copy, Dictionary<Object, Object> map)
        {
            for (Type type = copy.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(copy);
                    if (value is Object o && map.TryGetValue(o, out Object mapped))
                    {
                        field.SetValue(copy, mapped);
                    }
                    else if (value is Array array && !(value is string))
                    {
                        Array clone = (Array)array.Clone();
                        for (int i = 0; i < clone.Length; i++)
                        {
                            if (clone.GetValue(i) is Object e && map.TryGetValue(e, out Object m))
                            {
                                clone.SetValue(m, i);
                            }
                        }
                        field.SetValue(copy, clone);
                    }
                    else if (value is IList list && value.GetType().IsGenericType)
                    {
                        IList clone = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object e in list)
                        {
                            clone.Add(e is Object eo && map.TryGetValue(eo, out Object m) ? m : e);
                        }
                        field.SetValue(copy, clone);
                    }
                    else if (value is IDictionary)
                    {
                        field.SetValue(copy, Activator.CreateInstance(value.GetType(), value));
                    }
                }
            }
        }

        /// <summary>
        /// The object and its whole subtree are marked destroyed and lose their coroutines at once;
        /// Unity's Destroy completes only after the current Update loop.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (GameObject g in go.Subtree().ToList())
                {
                    StopCoroutines(g);
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                }
                go.transform.parent?.children.Remove(go.transform);
                return;
            }
            Component component = (Component)obj;
            component.destroyed = true;
            component.gameObject.components.Remove(component);
            coroutines.RemoveAll(c => c.owner == component);
        }

        internal static void StopCoroutines(GameObject go)
        {
            coroutines.RemoveAll(c => c.owner.gameObject == go);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine, startedStep = step };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch
            {
                coroutines.Remove(c);
                throw;
            }
            if (!more)
            {
                coroutines.Remove(c);
                return;
            }
            c.startedStep = step;
            // Only WaitForSeconds delays a coroutine. Any other yielded value, a nested Coroutine
            // included, resumes it on the next step, whereas Unity waits for a yielded coroutine
            // to finish.
            c.resumeAt = time + (c.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        internal static MethodInfo Message(Type type, string name)
        {
            if (!messages.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                }
                messages[(type, name)] = method;
            }
            return method;
        }

        /// <summary>Calls a message on a behaviour if it has one; an exception is logged, as Unity does.</summary>
        internal static void Send(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo method = Message(b.GetType(), name);
            if (method == null || b.destroyed)
            {
                return;
            }
            try
            {
                method.Invoke(b, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                // Outside a step, a message's exception is rethrown to the caller; Unity only logs
                // it and goes on.
                if (!stepping)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                Debug.Log(e.InnerException);
            }
        }

        internal static void SendToObject(GameObject go, string name, object arg)
        {
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
            {
                if (Runs(b))
                {
                    Send(b, name, arg);
                }
            }
        }
    }
}
