/*
 * Runs a timed match. A coroutine counts down once per second. ShowWinner then tallies every
 * Reparable by which player's Reparator color it holds and declares a winner or a draw. For every
 * outcome it shows the winner panel, raises the camera target, triggers victory or defeat
 * animations, sets gameEnded (which PlayerController reads to stop movement) and places both
 * players at the left and right marks. A static instance lets players, platforms and power-ups
 * reach the player array and ChangeColors.
 */
using UnityEngine;
using TMPro;
using System.Collections; 

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    
    [SerializeField] private float time = 60;
    [SerializeField] private TextMeshProUGUI timeText;
    
    [SerializeField] private TextMeshProUGUI winnerName;
    [SerializeField] private TextMeshProUGUI complementText;
    [SerializeField] private GameObject winnerPanel;
    [SerializeField] private Transform left, right;
    public PlayerController[] pjs;
    public GameObject cuadro;
    public Texture2D blue, green;
    private ushort blueCount;
    private ushort greenCount;
    public bool gameEnded;
    private Reparable[] reparables;
    private void Awake()
    {
        #region Singleton Pattern
        // The first instance becomes the shared one; a later duplicate destroys its own
        // GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        #endregion
    }

    private void Start()
    {
        winnerPanel.SetActive(false);
        blueCount = greenCount = 0;
        gameEnded = false;
        cuadro.SetActive(false);

        // Names are the ones NamesPicker stored under p1Name and p2Name.
        pjs[0].SetName(PlayerPrefs.GetString("p1Name"));
        pjs[1].SetName(PlayerPrefs.GetString("p2Name"));
        
        StartCoroutine(CountDown());
    }

    private void Update()
    {
        // Turns the skybox two degrees per second of play time.
        RenderSettings.skybox.SetFloat("_Rotation", Time.time * 2);
    }

    private IEnumerator CountDown()
    {
        // Decrements before displaying, so with time 60 the text first reads 59. The last wait
        // follows 0, so the loop takes sixty one-second waits before ShowWinner.
        do {
            time--;
            timeText.text = "Time left: " + time.ToString();

            yield return new WaitForSeconds(1f);
        } while (time > 0);

        ShowWinner();
    }

    public void ShowWinner()
    {
        reparables = FindObjectsOfType<Reparable>();
        foreach (Reparable reparable in reparables)
        {
            // Unrepaired pieces stay white and match neither player, so they count for nobody.
            // blueCount is player 0's tally and greenCount is player 1's.
            if (reparable._color.Compare(pjs[0].GetComponent<Reparator>().playerColor))
            {
                blueCount++;
            } else if (reparable._color.Compare(pjs[1].GetComponent<Reparator>().playerColor)) {
                greenCount++;
            }
        }

        // Equal tallies, including zero for both, fall to Draw.
        if (blueCount > greenCount) {
            pjs[0].OnVictory();
            pjs[1].OnDefead();
            ShowVictoryText(0);
            cuadro.SetActive(true);
            cuadro.GetComponent<MeshRenderer>().material.mainTexture = blue;
        } else if (blueCount < greenCount) {
            pjs[1].OnVictory();
            pjs[0].OnDefead();
            ShowVictoryText(1);
            cuadro.SetActive(true);
            cuadro.GetComponent<MeshRenderer>().material.mainTexture = green;
        } else {
            Draw();
        }
        
        // Runs after every outcome, lining both players up at the two marks, rotated 180 degrees
        // about Y.
        pjs[0].transform.position = left.position; 
        pjs[1].transform.position = right.position;
        pjs[0].transform.eulerAngles = Vector3.up * 180;
        pjs[1].transform.eulerAngles = Vector3.up * 180;
    }

    public void Draw()
    {
        // A draw raises the camera target to y 25; a win raises it to y 30.
        Camera.main.GetComponent<BasicCamera>().SetTargetPos(new Vector3(-1.06f, 25f, -14.38f));
            
        winnerPanel.SetActive(true);
        winnerName.text = "DRAW";
        complementText.text = string.Empty;
        pjs[0].OnDefead();
        pjs[1].OnDefead();
        gameEnded = true;
    }

    public void ShowVictoryText(ushort index)
    {
        Camera.main.GetComponent<BasicCamera>().SetTargetPos(new Vector3(-1.06f, 30f, -14.38f));
            
        winnerName.text = pjs[index].playerName;
        complementText.text = "Is the employee of the month";
        winnerPanel.SetActive(true);
        gameEnded = true;
    }

    public void ReMatch()
    {
        SceneLoader.instance.LoadScene("Main");
    }

    public void GoToMenu()
    {
        SceneLoader.instance.LoadScene("MainMenu");
    }

    /// <summary>
    /// Swaps the two players' colors on each Reparable and leaves white pieces untouched. The
    /// else-if means a piece just set to player 1's color is not swapped back in the same pass.
    /// </summary>
    public void ChangeColors()
    {
        reparables = FindObjectsOfType<Reparable>();
        foreach (Reparable reparable in reparables)
        {
            if (reparable._color.Compare(pjs[0].GetComponent<Reparator>().playerColor)) {
                reparable.SetColor(pjs[1].GetComponent<Reparator>().playerColor);
            } else if (reparable._color.Compare(pjs[1].GetComponent<Reparator>().playerColor)) {
                reparable.SetColor(pjs[0].GetComponent<Reparator>().playerColor);
            }
        }
    }
}
