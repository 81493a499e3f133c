/*
 * Collects both player names in two submits on one screen and stores them in PlayerPrefs for
 * GameManager to read.
 */
using UnityEngine;
using TMPro;

public class NamesPicker : MonoBehaviour
{
    public TextMeshProUGUI indication;
    public TextMeshProUGUI inputName;
    ushort player;

    private void Start()
    {
        player = 0;
    }

    public void On_GO()
    {
        // Empty input is ignored. The first accepted submit saves p1Name, clears the field and
        // prompts player two; the second saves p2Name and loads the Main scene.
        if (!string.IsNullOrEmpty(inputName.text))
        {
            if (player < 1)
            {
                player = 1;
                PlayerPrefs.SetString("p1Name", inputName.text);
                inputName.SetText("");
                indication.text = "Choose your name player two";

            } else {
                PlayerPrefs.SetString("p2Name", inputName.text);
                SceneLoader.instance.LoadScene("Main");
            }
        }
    }

    private void Update()
    {
        RenderSettings.skybox.SetFloat("_Rotation", Time.time * 2f);
    }
}
