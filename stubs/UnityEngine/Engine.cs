// Stand-in for the Unity engine (not Unity's code): the frame loop, scene loading, time, the
// application, PlayerPrefs and Resources. The host (example/) registers its scenes and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due;
        }

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int startFrame;
        }

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static bool building;
        private static string pendingScene;
        internal static string activeScene;
        private static int frame;

        // Host: the scenes by name, each a builder of what the editor's scene file would hold.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        // Host: set when the game asks to quit.
        public static bool quit;

        // Host: starts afresh on the first scene.
        public static void Boot(string firstScene)
        {
            quit = false;
            frame = 0;
            Time.time = 0;
            Input.Reset();
            LoadNow(firstScene, true);
        }

        // Host: runs one frame.
        public static void Frame()
        {
            frame++;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.started && mb.Live)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && mb.Live)
                    Send(mb, "Update");
            foreach (Invocation call in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(call);
                if (!call.target.destroyed)
                    Send(call.target, call.method);
            }
            foreach (Routine routine in routines.ToList())
                if (routine.owner.destroyed)
                    routines.Remove(routine);
                else if (routine.startFrame < frame)
                    Step(routine);
            foreach (Component c in Live().SelectMany(o => o.components).ToList())
                if (c.Live)
                    c.Tick(Time.deltaTime);
            GUI.BeginFrame();
            // Unity calls OnGUI several times a frame, for layout and for each event; here each
            // started script gets one call.
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && mb.Live)
                    Send(mb, "OnGUI");
            foreach (Object obj in destroyQueue.ToList())
                Remove(obj);
            destroyQueue.Clear();
            Input.EndFrame();
            if (pendingScene != null)
                LoadNow(pendingScene, false);
        }

        internal static IEnumerable<GameObject> Live() => scene.Where(o => o.activeSelf && !o.destroyed).ToList();

        private static List<MonoBehaviour> Behaviours() => Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        internal static void Enter(GameObject obj)
        {
            scene.Add(obj);
            if (!building && obj.activeSelf)
                Wake(obj);
        }

        internal static void Wake(GameObject obj)
        {
            if (obj.awoken)
                return;
            obj.awoken = true;
            foreach (Component c in obj.components.ToList())
                Awake(c);
        }

        internal static void Awake(Component c)
        {
            c.OnAwake();
            if (c is MonoBehaviour mb)
                Send(mb, "Awake");
        }

        private static void Remove(Object obj)
        {
            if (obj is GameObject go)
            {
                scene.Remove(go);
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            else if (obj is Component c)
                c.gameObject.components.Remove(c);
            obj.destroyed = true;
        }

        internal static void LoadScene(string name) => pendingScene = name;

        private static void LoadNow(string name, bool first)
        {
            pendingScene = null;
            foreach (GameObject obj in scene.ToList())
                Remove(obj);
            invokes.Clear();
            routines.Clear();
            activeScene = name;
            building = true;
            scenes[name]();
            building = false;
            foreach (GameObject obj in scene.ToList())
                if (obj.activeSelf)
                    Wake(obj);
            if (!first)
                foreach (MonoBehaviour mb in Behaviours())
                    Send(mb, "OnLevelWasLoaded");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps, startFrame = frame };
            routines.Add(routine);
            Step(routine);
            return new Coroutine();
        }

        /// <summary>
        /// Whatever a routine yields is never read, so each yield resumes in the next frame. Unity
        /// would instead wait out a WaitForSeconds or a nested coroutine.
        /// </summary>
        private static void Step(Routine routine)
        {
            bool more;
            try
            {
                more = routine.steps.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (!more)
                routines.Remove(routine);
        }

        // Calls a script's message or invoked method by name, private ones too; an exception is
        // printed, as Unity's console does, and the loop goes on.
        private static void Send(MonoBehaviour mb, string message)
        {
            // Only parameterless methods are found, so a message declared with a parameter, such
            // as OnLevelWasLoaded(int), is never called here, though Unity calls it.
            MethodInfo method = mb.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method == null)
                return;
            try
            {
                method.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        private static void Report(Exception e) => Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);

        // The renderer's place: what the screen shows, as text.
        public static string ScreenText()
        {
            StringBuilder text = new StringBuilder("--- screen ---\n");
            foreach (string line in GUI.drawn)
                text.Append("gui ").Append(line).Append('\n');
            foreach (Component c in Live().SelectMany(o => o.components))
                if (c.Live && c is GUITexture g && g.texture != null)
                    text.Append($"guitexture {g.name}: {g.texture.name} alpha {g.color.a:0.##}\n");
            Camera cam = Camera.main;
            foreach (Component c in Live().SelectMany(o => o.components))
                if (c is Renderer r && r.enabled && !c.destroyed)
                {
                    Material m = r.sharedMaterial;
                    text.Append($"object {r.name}");
                    if (cam != null)
                    {
                        Vector3 p = cam.WorldToScreenPoint(r.transform.position);
                        text.Append($" at ({p.x:0},{Screen.height - p.y:0})");
                    }
                    if (m != null)
                        text.Append($" material {m.name} texture {m.mainTexture?.name ?? "-"} color {m.color}");
                    text.Append('\n');
                }
            return text.ToString();
        }
    }

    public struct Scene
    {
        public string name;
    }

    namespace SceneManagement
    {
        public static class SceneManager
        {
            public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);

            public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
        }
    }

    public static class Time
    {
        public static float time;

        /// <summary>
        /// Fixed at 1/30 s, so 15 frames always make half a second; in Unity it is the measured
        /// length of the last frame.
        /// </summary>
        public static float deltaTime => 1f / 30;

        public static float smoothDeltaTime => deltaTime;
    }

    public static class Screen
    {
        /// <summary>
        /// Plain fields the host sets; in Unity they are read-only.
        /// </summary>
        public static int width = 540;
        public static int height = 960;
    }

    public static class Application
    {
        public static string persistentDataPath = ".";
        public static int targetFrameRate;

        /// <summary>
        /// Prints and sets Engine.quit, which ends the host's loop; Unity closes the player.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("quit");
            Engine.quit = true;
        }

        /// <summary>
        /// Only prints; Unity opens the address.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open url: " + url);
    }

    // Kept as key=value lines in persistentDataPath, so that the settings survive a restart.
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> values;
        private static string loadedFrom;

        private static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        private static Dictionary<string, int> Values()
        {
            if (loadedFrom != File)
            {
                loadedFrom = File;
                values = System.IO.File.Exists(File)
                    ? System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                    : new Dictionary<string, int>();
            }
            return values;
        }

        public static int GetInt(string key) => Values().TryGetValue(key, out int value) ? value : 0;

        /// <summary>
        /// Writes the file on each call, where Unity may hold changes in memory until Save or quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllLines(File, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    // Reads the project's Resources folder, copied beside the program by the build.
    public static class Resources
    {
        /// <summary>
        /// Finds only .txt files and returns them as TextAsset; any other T gives null, where Unity
        /// loads assets of every type.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return System.IO.File.Exists(file) ? new TextAsset { name = path, text = System.IO.File.ReadAllText(file) } as T : null;
        }
    }
}
