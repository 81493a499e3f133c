/*
 * Toggles the tutorial between two character pages, showing one panel and dressing the preview
 * mesh in the matching material.
 */
using UnityEngine;

public class TutorialMenu : MonoBehaviour
{
    public SkinnedMeshRenderer playerMesh;
    public Material[] pjMaterials;
    public GameObject[] pjPanels;

    bool side;

    private void Start()
    {
        side = true;
    }

    public void Switch()
    {
        // When side is true, panel 0 and material 0 are shown. Start sets no panels, so the first
        // Switch shows panel 1.
        side = !side;

        pjPanels[0].SetActive(side);
        pjPanels[1].SetActive(!side);

        playerMesh.material = side ? pjMaterials[0] : pjMaterials[1];
    }

    public void ReturnToMenu()
    {
        SceneLoader.instance.LoadScene("MainMenu");
    }
}
