/*
 * Drives the engine frame by frame through the scenes Scenes.Build makes, checking menus, match
 * end, movement, repairs and power-ups. The helpers shared by the tests are: Load passes through
 * MainMenu first, Wait turns seconds into 0.02 s frames, Press holds a key for one frame per
 * press, and Contact sends OnTriggerEnter both ways. Input, PlayerPrefs and the scene list are
 * static, so values carry over between tests unless a load or the constructor clears them.
 */
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// the engine's state is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// each test starts a job where a player starts it
public abstract class GameTest
{
    /// <summary>
    /// Subscribing once, in the static constructor, keeps each load from being built twice.
    /// </summary>
    static GameTest() => SceneManager.sceneLoaded += Scenes.Build;

    /// <summary>
    /// Only Horizontal is reset. Horizontal2 and PlayerPrefs keep what earlier tests set.
    /// </summary>
    protected GameTest() => Input.SetAxis("Horizontal", 0);

    protected static string ActiveScene => SceneManager.GetActiveScene().name;
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static string Text(string name) => Get<TextMeshProUGUI>(name).text;

    /// <summary>
    /// Going through MainMenu puts a SceneLoader in place, and the frame after each load runs the
    /// new scripts' Awake and Start.
    /// </summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene("MainMenu");
        Engine.RunFrame();
        SceneManager.LoadScene(scene);
        Engine.RunFrame();
    }

    protected static void Wait(float seconds)
    {
        // Rounds seconds over 0.02 to whole frames: Wait(0.5f) runs 25 and Wait(61) runs 3050.
        for (int frame = 0; frame < System.MathF.Round(seconds / Time.deltaTime); frame++)
            Engine.RunFrame();
    }

    protected static void Press(KeyCode key, int times = 1)
    {
        // RunFrame releases every key, so Press(key, 3) gives three separate key-downs.
        for (int press = 0; press < times; press++)
        {
            Input.Press(key);
            Engine.RunFrame();
        }
    }

    protected static void Click(string name, string method)
    {
        Find(name).SendMessage(method);
        Engine.RunFrame();
    }

    // what the physics sends on a contact
    protected static void Contact(GameObject first, GameObject second)
    {
        // GetComponent gives the first Collider, so a player passes its CharacterController. No
        // frame runs here.
        first.SendMessage("OnTriggerEnter", second.GetComponent<Collider>());
        second.SendMessage("OnTriggerEnter", first.GetComponent<Collider>());
    }

    protected static void Repair(string player, KeyCode key, string reparable)
    {
        Contact(Find(reparable), Find(player));
        // Three presses after the contact are what the tests use to finish one repair.
        Press(key, 3);
    }

    protected static T Generator<T>(string field)
    {
        var generator = Object.FindObjectsOfType<RandomPowerUpGenerator>()[0];
        // Reads a non-public field of the first active generator. With these flags a public field
        // is not found.
        return (T)generator.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(generator);
    }

    // as the generator drops a power-up
    protected static GameObject Drop(string powerUp)
    {
        // The active copy appears at (0, 1, 0), and the frame runs its Awake and Start.
        var copy = Object.Instantiate(Generator<GameObject[]>("powerUps").First(p => p.name == powerUp), Vector3.up, Quaternion.identity);
        Engine.RunFrame();
        return copy;
    }
}

public class MenuTests : GameTest
{
    [Fact]
    public void MainMenuOpensTheTutorialAndThePickerQuitsAndTurnsTheSkybox()
    {
        Load("MainMenu");
        float rotation = RenderSettings.skybox.GetFloat("_Rotation");
        Wait(0.1f);
        Assert.True(RenderSettings.skybox.GetFloat("_Rotation") > rotation);
        Click("MainMenu", "LoadTutorial");
        Assert.Equal("HowToPlay", ActiveScene);
        Load("MainMenu");
        Click("MainMenu", "LoadPicker");
        Assert.Equal("InputPlayersName", ActiveScene);
        Load("MainMenu");
        Click("MainMenu", "Exit");
        // quitRequested is never reset, so it stays true for the rest of the run.
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void TutorialSwitchesPanelsAndMaterialAndReturnsToMenu()
    {
        Load("HowToPlay");
        var tutorial = Get<TutorialMenu>("TutorialMenu");
        Click("TutorialMenu", "Switch");
        // One Switch hides the first panel, shows the second and puts the green material on the
        // mesh.
        Assert.Equal((false, true, tutorial.pjMaterials[1]), (tutorial.pjPanels[0].activeSelf, tutorial.pjPanels[1].activeSelf, tutorial.playerMesh.material));
        Click("TutorialMenu", "ReturnToMenu");
        Assert.Equal("MainMenu", ActiveScene);
    }

    [Fact]
    public void NamesPickerIgnoresAnEmptyNameThenStoresBothNamesAndLoadsTheMatch()
    {
        Load("InputPlayersName");
        Click("NamesPicker", "On_GO");
        Assert.Equal("Choose your name player one", Text("indication"));
        Get<TextMeshProUGUI>("inputName").text = "Ana";
        Click("NamesPicker", "On_GO");
        // The first name goes to p1Name, the field is cleared and the prompt moves on to player
        // two.
        Assert.Equal(("Ana", "", "Choose your name player two"), (PlayerPrefs.GetString("p1Name"), Text("inputName"), Text("indication")));
        Get<TextMeshProUGUI>("inputName").text = "Bo";
        Click("NamesPicker", "On_GO");
        Assert.Equal(("Bo", "Main"), (PlayerPrefs.GetString("p2Name"), ActiveScene));
    }
}

public class MatchTests : GameTest
{
    [Theory]
    [InlineData("P1", KeyCode.E, "Ana", "blue")]
    [InlineData("P2", KeyCode.RightShift, "Bo", "green")]
    [InlineData(null, KeyCode.None, "DRAW", null)]
    public void AtZeroThePlayerWithMoreRepairedInTheirColourWinsAndTheGameFreezes(string repairer, KeyCode key, string winner, string picture)
    {
        PlayerPrefs.SetString("p1Name", "Ana");
        PlayerPrefs.SetString("p2Name", "Bo");
        Load("Main");
        if (repairer != null)
            Repair(repairer, key, "Wall");
        // 3050 frames run past the 60-second clock, which must then show 0.
        Wait(61);
        Assert.Equal(("Time left: 0", winner, repairer == null ? "" : "Is the employee of the month"),
            (Text("timeText"), Text("winnerName"), Text("complementText")));
        Assert.Equal(picture, Find("cuadro")?.GetComponent<MeshRenderer>().material.mainTexture.name);
        Assert.True(Find("winnerPanel") != null && Find("BasicCamera").transform.position.y > 17);
        foreach (var player in new[] { "P1", "P2" })
            Assert.Equal((player == repairer, player != repairer), (Get<Animator>(player).GetBool("Victory"), Get<Animator>(player).GetBool("Defead")));
        Input.SetAxis("Horizontal", 1);
        Wait(0.5f);
        // With the match over, half a second of axis input must leave each player on its mark.
        Assert.Equal((Find("left").transform.position, Find("right").transform.position), (Find("P1").transform.position, Find("P2").transform.position));
    }

    [Fact]
    public void AfterTheMatchReMatchStartsAFreshMatchAndGoToMenuLeaves()
    {
        Load("Main");
        Wait(61);
        Click("GameManager", "ReMatch");
        // One frame after ReMatch, the fresh clock shows 59.
        Assert.Equal(("Main", "Time left: 59", "", false), (ActiveScene, Text("timeText"), Text("winnerName"), GameManager.instance.gameEnded));
        Click("GameManager", "GoToMenu");
        Assert.Equal("MainMenu", ActiveScene);
    }

    [Fact]
    public void CameraMovesTowardItsStartTargetAtItsSpeedFrameByFrame()
    {
        Load("Main");
        var camera = Find("BasicCamera").transform;
        for (int frame = 0; frame < 10; frame++)
        {
            var before = camera.position;
            Engine.RunFrame();
            // Each frame the camera must move 5 * 0.02 = 0.1 units toward the target, or land on
            // it once it is closer than that.
            Assert.Equal(Vector3.MoveTowards(before, new Vector3(-1.06f, 17f, -14.38f), 5 * 0.02f), camera.position);
        }
    }
}

public class PlayerTests : GameTest
{
    [Fact]
    public void PlayerRunsTurnsJumpsOnlyWhenGroundedAndDropsThroughAPlatform()
    {
        Load("Main");
        var player = Find("P1").transform;
        var animator = Get<Animator>("P1");
        Input.SetAxis("Horizontal", 1);
        Wait(0.5f);
        // From x -4, 25 frames at axis 1 must reach x -2, which is 0.08 units a frame.
        Assert.Equal(-2, player.position.x, 3);
        Assert.Equal((90, 1), (player.eulerAngles.y, animator.GetFloat("xSpeed")));
        Input.SetAxis("Horizontal", 0);
        Press(KeyCode.W);
        Wait(0.1f);
        // A tenth of a second after the jump the player is in the air, and layer 1's weight has
        // gone from 1 to 0.
        Assert.Equal((true, false, 0), (animator.GetBool("jump"), animator.GetBool("grounded"), animator.GetLayerWeight(1)));
        Press(KeyCode.W);
        Wait(0.8f);
        Assert.Equal((0, true), (player.position.y, animator.GetBool("grounded")));
        // Placed above the platform's top at y 1.6, the player must be below y 1 after a single
        // drop frame.
        player.position = new Vector3(2, 2.2f, 0);
        Press(KeyCode.S);
        Assert.True(player.position.y < 1);
    }

    [Fact]
    public void RepairShowsEachKeyThenTakesTheColourThatTheOtherPlayerCannotTake()
    {
        Load("Main");
        var wall = Get<MeshRenderer>("Wall").material;
        Contact(Find("Wall"), Find("P1"));
        Input.SetAxis("Horizontal", -1);
        // The axis is held at -1 during the presses, so the yaw of 0 checked next means the player
        // did not turn while repairing.
        Press(KeyCode.E, 2);
        Assert.Equal(("Wall 2", Color.white, 0), (wall.mainTexture.name, wall.color, Find("P1").transform.eulerAngles.y));
        Press(KeyCode.E);
        Repair("P2", KeyCode.RightShift, "Wall");
        // P2 repairing the finished wall afterwards must leave P1's colour on it.
        Assert.Equal(Get<Reparator>("P1").playerColor, wall.color);
    }

    [Fact]
    public void PlatformIgnoresAPlayerBelowItAndCollidesWithAPlayerAboveIt()
    {
        Load("Main");
        // At the start P1 at y 0 is below the platform, so their collision is ignored.
        Assert.True(Physics.GetIgnoreCollision(Get<Collider>("Platform"), Get<Collider>("P1")));
        Press(KeyCode.W);
        Wait(0.4f);
        Assert.False(Physics.GetIgnoreCollision(Get<Collider>("Platform"), Get<Collider>("P1")));
    }
}

public class PowerUpTests : GameTest
{
    [Fact]
    public void GeneratorCrossesAfterThreeSecondsAndDropsOnePowerUpThatFallsToTheFloor()
    {
        Load("Main");
        var orbit = Generator<AudioSource>("orbitAud");
        Wait(2.9f);
        Assert.Empty(Object.FindObjectsOfType<PowerUp>());
        // After 145 frames no power-up exists yet and the orbit sound is silent.
        Assert.Equal(0, orbit.volume, 3);
        Wait(1);
        Assert.Equal(0.5f, orbit.volume, 3);
        Wait(5);
        // After 8.9 s in all, exactly one power-up exists, and it has fallen below the floor at y
        // 0.
        var powerUp = Assert.Single(Object.FindObjectsOfType<PowerUp>());
        Assert.True(powerUp.transform.position.y < Find("floor").transform.position.y);
        Assert.Equal(powerUp is Bomb, Get<Animator>("explosion").GetBool("action"));
    }

    [Fact]
    public void SpeedBoostLastsItsTimeThenTheSpeedResetsAndThePlayerCanPickUpAgain()
    {
        Load("Main");
        var player = Get<PlayerController>("P1");
        var boost = Drop("VelocityBoost");
        Contact(boost, Find("Wall"));
        Assert.True(boost.GetComponent<SpriteRenderer>().enabled);
        Contact(boost, Find("P1"));
        // Picking up the boost doubles the speed from 4 to 8 and hides the sprite.
        Assert.Equal((8, false), (player.Speed, boost.GetComponent<SpriteRenderer>().enabled));
        Wait(5.1f);
        Assert.Equal(4, player.Speed);
        Contact(Drop("VelocityBoost"), Find("P1"));
        Assert.Equal(8, player.Speed);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ColorChangeSwapsThePlayersColoursAndHides(bool playerFirst)
    {
        Load("Main");
        Repair("P1", KeyCode.E, "Wall");
        Repair("P2", KeyCode.RightShift, "Crack");
        var change = Drop("ColorChange");
        // Both orders of the two trigger messages must give the same result.
        if (playerFirst)
            Contact(Find("P1"), change);
        else
            Contact(change, Find("P1"));
        Assert.Equal((Get<Reparator>("P2").playerColor, Get<Reparator>("P1").playerColor, false),
            (Get<Reparable>("Wall")._color, Get<Reparable>("Crack")._color, change.GetComponent<SpriteRenderer>().enabled));
    }

    [Fact]
    public void BombUndoesARepairedWall()
    {
        Load("Main");
        Repair("P1", KeyCode.E, "Wall");
        Contact(Drop("Bomb"), Find("Wall"));
        Wait(1.1f);
        var wall = Get<Reparable>("Wall");
        // 1.1 s after the bomb touches the repaired wall, the wall must be unrepaired, white and
        // back on Wall 0.
        Assert.Equal((false, Color.white, "Wall 0"), (wall.hasBeenRepared, wall._color, Get<MeshRenderer>("Wall").material.mainTexture.name));
    }
}
