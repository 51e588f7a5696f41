// Stand-in for the Unity player loop, the host side of the engine stand-in: the scenes in build
// order, the live objects, the messages sent to scripts, frames, coroutines and scene loads.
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
        public const float FrameTime = 1f / 30f;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> toDestroy = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static bool building;
        internal static Scene activeScene;
        internal static int sceneToLoad = -1;
        static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public float wake;

            public bool Step()
            {
                try
                {
                    if (!routine.MoveNext())
                    {
                        return false;
                    }
                }
                catch (Exception e)
                {
                    Report(e);
                    return false;
                }
                // Only WaitForSeconds delays a coroutine here. Any other yielded value, a nested
                // coroutine included, resumes it the next frame, whereas Unity waits for a nested
                // coroutine to finish.
                var wait = routine.Current as WaitForSeconds;
                wake = Time.time + (wait != null ? wait.seconds : 0);
                return true;
            }
        }

        // Registers a scene in build order; build makes its objects and sets their fields.
        public static void AddScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        internal static int SceneIndex(string name)
        {
            return scenes.FindIndex(s => s.Key == name);
        }

        // Unloads every object not kept across loads, builds the scene, then wakes its objects.
        public static void LoadScene(int index)
        {
            foreach (GameObject go in objects.Where(go => go.transform.parent == null && !go.dontDestroyOnLoad).ToList())
            {
                Remove(go);
            }
            activeScene = new Scene { name = scenes[index].Key, buildIndex = index };
            int first = objects.Count;
            building = true;
            try
            {
                scenes[index].Value();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.Skip(first).Where(go => go.transform.parent == null && go.activeSelf).ToList())
            {
                Activate(go);
            }
        }

        // Takes the object and its children out of every scene: no messages, kept across loads.
        public static void MakePrefab(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform.children)
            {
                MakePrefab(child.gameObject);
            }
        }

        // One frame: Start where due, Update, coroutines and loads, then destroys and scene loads.
        public static void Frame()
        {
            // Every frame lasts a fixed 1/30 s scaled by timeScale. Unity measures the real frame
            // time instead.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour mb in Behaviours().Where(mb => !mb.started))
            {
                if (mb.isActiveAndEnabled && mb.awoken && !mb.started)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in Behaviours().Where(mb => mb.started))
            {
                if (mb.isActiveAndEnabled)
                {
                    Send(mb, "Update");
                }
            }
            foreach (Routine r in routines.ToList())
            {
                if (!r.owner.gameObject.activeInHierarchy || (r.wake <= Time.time + 0.0001f && !r.Step()))
                {
                    routines.Remove(r);
                }
            }
            foreach (AsyncOperation operation in loads.ToList())
            {
                if (operation.progress >= 0.9f)
                {
                    operation.progress = 1f;
                    loads.Remove(operation);
                    sceneToLoad = operation.scene;
                }
                else
                {
                    // Progress rises 0.3 a frame up to 0.9, and the frame after that the scene
                    // loads, whatever its size. In Unity, progress follows the real loading.
                    operation.progress = Math.Min(0.9f, operation.progress + 0.3f);
                }
            }
            foreach (GameObject go in toDestroy.ToList())
            {
                Remove(go);
            }
            toDestroy.Clear();
            if (sceneToLoad >= 0)
            {
                int index = sceneToLoad;
                sceneToLoad = -1;
                loads.Clear();
                LoadScene(index);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
        }

        static void Remove(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                Deactivate(go);
            }
            go.transform.Attach(null);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            mb.awoken = true;
            Send(mb, "Awake");
            if (mb.enabled && mb.gameObject.activeInHierarchy)
            {
                Send(mb, "OnEnable");
            }
        }

        // Awake (once) and OnEnable on the object and its active children.
        internal static void Activate(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!mb.awoken)
                {
                    Awaken(mb);
                }
                else if (mb.enabled)
                {
                    Send(mb, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().Where(mb => mb.awoken && mb.enabled).ToList())
            {
                Send(mb, "OnDisable");
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        // Calls a message method by name, private ones too; one that takes no argument gets none.
        public static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (method != null)
                {
                    Guard(() => method.Invoke(mb, method.GetParameters().Length == 0 ? null : args));
                    return;
                }
            }
        }

        // Runs a script call; an exception is printed and the frame goes on, as in Unity.
        public static void Guard(Action call)
        {
            try
            {
                call();
            }
            catch (Exception e)
            {
                Report(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }

        static void Report(Exception e)
        {
            Console.WriteLine("Exception: " + e);
        }

        // Fills the serialized fields that Unity never leaves null.
        internal static void Fill(object o, int depth)
        {
            foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                Type t = f.FieldType;
                if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || f.IsNotSerialized || f.GetValue(o) != null)
                {
                    continue;
                }
                if (t == typeof(string))
                {
                    f.SetValue(o, "");
                }
                else if (t.IsArray)
                {
                    f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(o, Activator.CreateInstance(t));
                }
                else if (t.IsClass && t.IsSerializable && t.Namespace == null && depth < 7)
                {
                    object value = Activator.CreateInstance(t);
                    Fill(value, depth + 1);
                    f.SetValue(o, value);
                }
            }
        }

        // The live object of that name, an active one first.
        public static GameObject Find(string name)
        {
            return objects.Where(go => go.name == name).OrderBy(go => go.activeInHierarchy ? 0 : 1).FirstOrDefault();
        }

        // Every live object, in hierarchy order.
        public static IEnumerable<GameObject> Walk()
        {
            return objects.Where(go => go.transform.parent == null).ToList().SelectMany(Subtree);
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            return new[] { go }.Concat(go.transform.children.SelectMany(c => Subtree(c.gameObject)));
        }
    }
}
