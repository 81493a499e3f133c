// Stand-in for the Unity engine: its frame loop, coroutines and input, driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public static class Engine
{
    class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator steps;
        public float wakeAt;
        public int wakeFrame;
    }

    static readonly List<Routine> routines = new();
    static int frame;

    // one frame of 0.02 s
    public static void RunFrame()
    {
        frame++;
        var scripts = Object.FindObjectsOfType<MonoBehaviour>();
        // Awake waits for the next RunFrame here. Unity calls it as soon as the script is added to
        // an active object.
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

// the host presses a key for one frame and holds an axis until it changes it
public static class Input
{
    static readonly HashSet<KeyCode> pressed = new();
    static readonly Dictionary<string, float> axes = new();

    public static bool anyKeyDown => pressed.Count > 0;
    public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    /// <summary>
    /// GetKey is true only in the frame of a press here, like GetKeyDown. Unity keeps it true while
    /// the key is held.
    /// </summary>
    public static bool GetKey(KeyCode key) => pressed.Contains(key);
    public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);

    public static void Press(KeyCode key) => pressed.Add(key);
    public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    internal static void Release() => pressed.Clear();
}
