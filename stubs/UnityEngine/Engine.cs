// Stand-in for the Unity engine: its frame loop, coroutines, input and scene loading, driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wakeAt;
            public int wakeFrame;
        }

        static readonly List<Routine> routines = new List<Routine>();
        static int frame;

        // one frame of 0.02 s: Awake and Start for new scripts, FixedUpdate, Update, then the coroutines that are due
        public static void RunFrame()
        {
            frame++;
            var scripts = Object.FindObjectsOfType<MonoBehaviour>();
            Send(scripts, "Awake", s => !s.awoken && (s.awoken = true));
            Send(scripts, "Start", s => s.enabled && !s.started && (s.started = true));
            Send(scripts, "FixedUpdate", s => s.enabled);
            Send(scripts, "Update", s => s.enabled);
            Time.time = frame * Time.deltaTime;
            foreach (var routine in routines.ToList())
            {
                if (routine.owner.destroyed)
                    routines.Remove(routine);
                else if (frame >= routine.wakeFrame && Time.time + 0.001f >= routine.wakeAt)
                    Advance(routine);
            }
            Input.Release();
        }

        static void Send(MonoBehaviour[] scripts, string message, Func<MonoBehaviour, bool> due)
        {
            foreach (var script in scripts)
                if (!script.destroyed && script.gameObject.activeSelf && due(script))
                    script.Call(message);
        }

        // runs the routine to its first yield at once, as Unity does
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps) => Advance(new Routine { owner = owner, steps = steps });

        static void Advance(Routine routine)
        {
            routines.Remove(routine);
            if (!routine.steps.MoveNext())
                return;
            routine.wakeAt = Time.time + ((routine.steps.Current as WaitForSeconds)?.seconds ?? 0);
            routine.wakeFrame = frame + 1;
            routines.Add(routine);
        }
    }

    // what the keyboard would give: the host presses a key for one frame and holds an axis until it changes it
    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool anyKeyDown => pressed.Count > 0;
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static bool GetKey(KeyCode key) => pressed.Contains(key);
        public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);

        public static void Press(KeyCode key) => pressed.Add(key);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        internal static void Release() => pressed.Clear();
    }
}

namespace UnityEngine.SceneManagement
{
    public record struct Scene(string name);

    public static class SceneManager
    {
        static Scene active;

        // the host builds the scene's objects here, as the scene file would
        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName)
        {
            GameObject.scene.Where(g => !g.kept).ToList().ForEach(Object.Destroy);
            active = new Scene(sceneName);
            sceneLoaded?.Invoke(active);
        }
    }
}
