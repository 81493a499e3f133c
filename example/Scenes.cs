// Builds each scene's objects with the values the editor would have set. Art is blank.
// An object with one of the game's scripts is named after it.
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    /// <summary>
    /// Runs through sceneLoaded on every LoadScene, after the old unkept objects are destroyed. A
    /// scene name not listed builds nothing.
    /// </summary>
    public static void Build(Scene scene)
    {
        switch (scene.name)
        {
            case "MainMenu":
                Make("MainMenu").AddComponent<MainMenu>();
                // Each MainMenu load adds a SceneLoader. When one from an earlier load is kept,
                // the new one destroys its own object in Awake.
                Make("SceneLoader").AddComponent<SceneLoader>();
                break;
            case "HowToPlay":
                var tutorial = Make("TutorialMenu").AddComponent<TutorialMenu>();
                tutorial.playerMesh = tutorial.gameObject.AddComponent<SkinnedMeshRenderer>();
                tutorial.pjMaterials = new[] { Material("blue", new Color(0, 0, 1)), Material("green", new Color(0, 1, 0)) };
                // The preview starts on the first material, the blue one.
                tutorial.playerMesh.material = tutorial.pjMaterials[0];
                tutorial.pjPanels = new[]
                {
                    Text("panelP1", "Player one: axis Horizontal runs, W jumps, S drops, E repairs").gameObject,
                    Text("panelP2", "Player two: axis Horizontal2 runs, UpArrow jumps, DownArrow drops, RightShift repairs").gameObject,
                };
                // With the second panel hidden only player one's text shows, and GameObject.Find
                // skips the inactive panel.
                tutorial.pjPanels[1].SetActive(false);
                break;
            case "InputPlayersName":
                var picker = Make("NamesPicker").AddComponent<NamesPicker>();
                picker.indication = Text("indication", "Choose your name player one");
                picker.inputName = Text("inputName", "");
                break;
            case "Main":
                BuildMatch();
                break;
        }
    }

    static void BuildMatch()
    {
        var camera = Make("BasicCamera");
        camera.transform.position = new Vector3(0, 10, -20);
        camera.AddComponent<Camera>();
        // Set writes the speed by reflection, so it works whether or not the field is public.
        Set(camera.AddComponent<BasicCamera>(), ("speed", 5f));

        // Each player gets its own axis, its jump, drop and repair keys, and a colour. P1 starts
        // at x -4 and P2 at x 4.
        var players = new[]
        {
            Player("P1", -4, "Horizontal", KeyCode.W, KeyCode.S, KeyCode.E, new Color(0, 0, 1)),
            Player("P2", 4, "Horizontal2", KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.RightShift, new Color(0, 1, 0)),
        };
        var cuadro = Make("cuadro");
        cuadro.AddComponent<MeshRenderer>();
        // The match lasts 60 seconds. left and right are marks at x -2 and x 2, and the blue and
        // green textures are only named assets.
        Set(Make("GameManager").AddComponent<GameManager>(), ("time", 60f), ("timeText", Text("timeText", "")),
            ("winnerName", Text("winnerName", "")), ("complementText", Text("complementText", "")),
            ("winnerPanel", Make("winnerPanel")), ("left", Make("left", -2).transform), ("right", Make("right", 2).transform),
            ("pjs", players), ("cuadro", cuadro), ("blue", Texture("blue")), ("green", Texture("green")));

        // Wall, Windows and Crack each use their name as their tag and sit at y 1. Each has three
        // textures named after it, e.g. Wall 0, Wall 1 and Wall 2.
        foreach (var (tag, x) in new[] { ("Wall", -6f), ("Windows", -2f), ("Crack", 6f) })
        {
            var reparable = Make(tag, x, 1, tag);
            reparable.AddComponent<MeshRenderer>();
            // A 2 by 2 box centred at y 1 spans y 0 to 2 and one unit either side of x, so the
            // Wall covers x -7 to -5.
            reparable.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
            reparable.AddComponent<Reparable>().animationKeys = new[] { Texture(tag + " 0"), Texture(tag + " 1"), Texture(tag + " 2") };
        }

        var platform = Make("Platform", 2, 1.5f, "Platform");
        // Centred at (2, 1.5), the thin platform spans x 0.5 to 3.5 and y 1.4 to 1.6.
        platform.AddComponent<BoxCollider>().size = new Vector3(3, 0.2f, 1);
        Set(platform.AddComponent<Platform>(), ("closerDistance", 3f));

        var generator = Make("RandomPowerUpGenerator", -10, 8);
        var explosion = Make("explosion");
        explosion.AddComponent<Animator>();
        // The generator and its left spawn point both start at (-10, 8). The two AudioSources are
        // separate components, and the three power-ups are inactive prefabs.
        Set(generator.AddComponent<RandomPowerUpGenerator>(), ("leftSpawnPoint", Make("leftSpawnPoint", -10, 8).transform),
            ("rightSpawnPoint", Make("rightSpawnPoint", 10, 8).transform), ("movementSpeed", 0.12f), ("floors", new[] { Make("floor") }),
            ("throwAud", generator.AddComponent<AudioSource>()), ("orbitAud", generator.AddComponent<AudioSource>()), ("throwSound", Clip("throw")),
            ("powerUps", new[]
            {
                PowerUp<VelocityBoost>("Interactable", ("playerVelocity", 4f), ("powerUpTime", 5f)),
                PowerUp<ColorChange>("Interactable"),
                PowerUp<Bomb>("Bomb", ("explosion", explosion)),
            }));
    }

    static PlayerController Player(string name, float x, string axis, KeyCode jump, KeyCode down, KeyCode repair, Color color)
    {
        // Players start at y 0, the height at which CharacterController.isGrounded turns true.
        var player = Make(name, x, 0, "Player");
        player.AddComponent<CharacterController>();
        player.AddComponent<Animator>().SetLayerWeight(1, 1);
        var audio = player.AddComponent<AudioSource>();
        // before PlayerController, which reads it
        Set(player.AddComponent<Reparator>(), ("playerColor", color), ("repairButton", repair));
        // The pick-up handler shares the player's single AudioSource with PlayerController.
        Set(player.AddComponent<InteractableTimeHandler>(), ("pickUpAud", audio), ("pickupSound", Clip("pickup")));
        return Set(player.AddComponent<PlayerController>(), ("horizontalAxis", axis), ("jumpButton", jump), ("downButton", down),
            ("aud", audio), ("jumpSound", Clip("jump")));
    }

    // a prefab, kept inactive
    static GameObject PowerUp<T>(string tag, params (string, object)[] fields) where T : PowerUp, new()
    {
        // The object is named after the script type, e.g. VelocityBoost, and the tests' Drop finds
        // prefabs by that name.
        var powerUp = Make(typeof(T).Name, 0, 0, tag);
        var collider = powerUp.AddComponent<BoxCollider>();
        var sprite = powerUp.AddComponent<SpriteRenderer>();
        var script = Set(powerUp.AddComponent<T>(), fields);
        // Every power-up except the Bomb also receives its collider and its sprite renderer.
        if (script is not Bomb)
            Set(script, ("powerUpCollider", collider), ("renderer", sprite));
        // While inactive the prefab is skipped by FindObjectsOfType and Find. Instantiate
        // activates each copy.
        powerUp.SetActive(false);
        return powerUp;
    }

    static T Set<T>(T script, params (string name, object value)[] fields)
    {
        foreach (var (name, value) in fields)
            script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);
        return script;
    }

    static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged")
    {
        // The GameObject constructor adds the object to the scene list, so each made object is
        // live at once. z is always 0.
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.position = new Vector3(x, y, 0);
        return gameObject;
    }

    static TextMeshProUGUI Text(string name, string text)
    {
        var component = Make(name).AddComponent<TextMeshProUGUI>();
        component.text = text;
        return component;
    }

    /// <summary>
    /// These assets carry only a name, which is what the tests compare.
    /// </summary>
    static Texture2D Texture(string name) => new Texture2D { name = name };
    static AudioClip Clip(string name) => new AudioClip { name = name };
    static Material Material(string name, Color color) => new Material { name = name, color = color };
}
