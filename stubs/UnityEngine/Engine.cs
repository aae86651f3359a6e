// Stand-in for the Unity engine: the scene, the frame loop that the host steps, time, input and the application.
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>(); // The live objects of the scene
        internal static readonly List<Object> destroyed = new List<Object>();
        internal static List<MonoBehaviour> awakeOnLoad; // Scripts added while a scene loads get Awake once it is built

        // Takes an object and its children out of the scene, to be copied by Instantiate
        public static GameObject Prefab(GameObject gameObject)
        {
            Remove(gameObject);
            return gameObject;
        }

        static void Remove(GameObject gameObject)
        {
            objects.Remove(gameObject);
            foreach (Transform child in gameObject.transform.children)
                Remove(child.gameObject);
        }

        // One frame of 0.02 s
        public static void Step()
        {
            foreach (MonoBehaviour script in Scripts(false))
            {
                script.started = true;
                Send(script, "Start");
            }
            if (Time.timeScale > 0)
            {
                foreach (MonoBehaviour script in Scripts(true))
                    Send(script, "FixedUpdate");
                Physics.Step();
            }
            foreach (MonoBehaviour script in Scripts(true))
                Send(script, "Update");
            foreach (Object obj in destroyed.Distinct())
            {
                if (obj is Component component && component.gameObject != null)
                {
                    component.gameObject.components.Remove(component);
                    component.gameObject = null;
                }
                else if (obj is GameObject gameObject)
                {
                    Remove(gameObject);
                    gameObject.transform.parent?.children.Remove(gameObject.transform);
                }
            }
            destroyed.Clear();
            Time.unscaledTime += 0.02f;
        }

        static List<MonoBehaviour> Scripts(bool started) => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(s => s.started == started).ToList();

        // Calls the message on the script if it declares it, private or not; an exception is printed, as Unity's console shows it
        internal static void Send(Component script, string message, params object[] args)
        {
            try
            {
                script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }

        internal static void Awake(Component component)
        {
            if (component is MonoBehaviour script)
            {
                if (awakeOnLoad != null)
                    awakeOnLoad.Add(script);
                else
                    Send(script, "Awake");
            }
        }

        internal static GameObject AwakeAll(GameObject gameObject)
        {
            foreach (MonoBehaviour script in gameObject.GetComponentsInChildren<MonoBehaviour>())
                Send(script, "Awake");
            return gameObject;
        }

        // A live copy of the object with its children and its components
        internal static GameObject Copy(GameObject original, Transform parent, string name)
        {
            GameObject copy = new GameObject(name) { tag = original.tag };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.components.AddRange(original.components.Select(c => c.CopyTo(copy)));
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, copy.transform, child.gameObject.name);
            return copy;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime => 0.02f * timeScale;
        public static float fixedDeltaTime => 0.02f;
        public static float unscaledTime;
    }

    // What the host holds down: buttons by name, axes by name and value
    public static class Input
    {
        public static readonly HashSet<string> buttons = new HashSet<string>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool anyKey => buttons.Count > 0;
        public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Application
    {
        public static bool quitRequested; // The host stops once it is set

        public static void Quit() => quitRequested = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(); // How the host builds each scene

        // Every object of the scene goes and the named scene is built anew
        public static void LoadScene(string sceneName)
        {
            Engine.objects.Clear();
            Engine.destroyed.Clear();
            Physics.touching.Clear();
            Engine.awakeOnLoad = new List<MonoBehaviour>();
            scenes[sceneName]();
            List<MonoBehaviour> scripts = Engine.awakeOnLoad;
            Engine.awakeOnLoad = null;
            foreach (MonoBehaviour script in scripts.Where(s => Engine.objects.Contains(s.gameObject)))
                Engine.Send(script, "Awake");
        }
    }
}
