// The start: turns typed lines into what the keyboard, the mouse and the physics would give the scripts.
using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

// Scenes.Build has to be subscribed before the first load, or MainMenu would load with no objects.
SceneManager.sceneLoaded += Scenes.Build;
SceneManager.LoadScene("MainMenu");
// One frame runs Awake and Start of the new scripts before the first texts are printed.
Engine.RunFrame();
Show();

string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Every command advances one frame. wait replaces the count with its seconds over 0.02,
    // rounded, so wait 1.5 gives 75 frames.
    int frames = 1;
    // A key pressed here is released by the RunFrame below, so it counts for one frame only. An
    // axis keeps its value until it is set again.
    if (words.Length == 0)
        continue;
    else if (words[0] == "type")
        Find("inputName")?.GetComponent<TextMeshProUGUI>().SetText(line.Trim().Substring(4).Trim());
    else if (words[0] == "key" && Enum.TryParse(words[1], out KeyCode key))
        Input.Press(key);
    else if (words[0] == "axis")
        Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
    else if (words[0] == "wait")
        frames = (int)MathF.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime);
    else if (Find(words[0]) is GameObject target)
    {
        // One word prints the object, two send it a message, and three also pass the third
        // object's collider, e.g. P1 OnTriggerEnter Wall.
        if (words.Length == 1)
            Console.WriteLine($"{target.name} at {target.transform.position} {target.GetComponent<Renderer>()?.material.color}");
        else if (words.Length == 2)
            target.SendMessage(words[1]);
        else if (Find(words[2]) is GameObject other)
            target.SendMessage(words[1], other.GetComponent<Collider>());
    }

    for (int frame = 0; frame < frames; frame++)
        Engine.RunFrame();
    Show();
}

static GameObject Find(string name)
{
    var found = GameObject.Find(name);
    if (found == null)
        Console.WriteLine($"No active object is named {name}");
    return found;
}

static void Show()
{
    Console.WriteLine($"[{SceneManager.GetActiveScene().name}]");
    foreach (var text in UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>())
        Console.WriteLine($"  {text.name}: {text.text}");
}
