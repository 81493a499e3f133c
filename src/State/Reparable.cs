/*
 * A repairable piece of the level, shown as a sequence of textures from damaged frame 0 to the
 * finished last frame. Each Reparate call advances one frame; a call at the last frame marks the
 * piece repaired and tints it with the repairer's color, which GameManager later counts. Bomb
 * damage steps the frames back over time, then GetDamage resets the color to white and the state
 * to unrepaired.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Reparable : MonoBehaviour
{
    MeshRenderer meshRenderer;

    [SerializeField] ushort index;

    public bool hasBeenRepared;

    public Texture2D[] animationKeys;

    public float reparationSpeed = 0.5f;

    public Color _color;
    private void Awake()
    {
        meshRenderer = GetComponent<MeshRenderer>();

        index = 0;
        // Accessing material gives this renderer its own material instance, so tints and frames
        // affect only this piece.
        meshRenderer.material.mainTexture = animationKeys[index];
    }

    private void Start()
    {
        hasBeenRepared = false;
        // White matches neither player, so unrepaired pieces count for nobody.
        _color = Color.white;
    }

    public void Reparate(Color targetColor)
    {
        if (!hasBeenRepared) {
            RepairAnimation(targetColor);
        }
    }

    public void SetColor(Color newColor)
    {
        _color = newColor;
        // Changes only the tint; the repair state and frame stay as they are.
        meshRenderer.material.color = _color;
    }

    public void GetDamage()
    {
        _color = Color.white;
        meshRenderer.material.color = _color;
        
        hasBeenRepared = false;
        index = 0;
        meshRenderer.material.mainTexture = animationKeys[index];
    }

    public void RepairAnimation(Color targetColor)
    {
        
        // With four keys, three calls move index from 0 to 3, and the fourth call sets
        // hasBeenRepared and the color.
        if (index < animationKeys.Length - 1)
        {
            meshRenderer.material.mainTexture = animationKeys[++index];
        } else {
            hasBeenRepared = true;
            _color = targetColor;
            meshRenderer.material.color = _color;
        }
    }

    public void DestroyAnimation()
    {
        StartCoroutine(Destroy());
    }
    IEnumerator Repair()
    {
        do {
            index++;
            meshRenderer.material.mainTexture = animationKeys[index];
            yield return new WaitForSeconds(reparationSpeed);
        } while (index < animationKeys.Length - 1);   
    }

    IEnumerator Destroy()
    {
        // Steps back one frame every reparationSpeed seconds. From index 3 at 0.5 that takes 1.5 s
        // before GetDamage; at index 0 the reset happens at once.
        while (index > 0) {
            index--;
            meshRenderer.material.mainTexture = animationKeys[index];
            yield return new WaitForSeconds(reparationSpeed);
        }
        GetDamage();
    }
    
    
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("Hola");
        // Bomb-tagged triggers start the same damage sequence as Bomb's own trigger.
        if (other.CompareTag("Bomb"))
        {
            Debug.Log("Hey");
            DestroyAnimation();
        }
    }
}
