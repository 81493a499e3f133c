/*
 * Remembers the reparable the player touches. repairing holds while the repair key is down near
 * it, and each key-down calls Reparate with the player's colour.
 */
using UnityEngine;

public class Reparator : MonoBehaviour
{
    public Color playerColor;
    public bool repairing;

    [SerializeField] private KeyCode repairButton;

    Reparable reparable;

    private void Update()
    {
        repairing = reparable != null && Input.GetKey(repairButton);

        if (reparable != null && Input.GetKeyDown(repairButton))
        {
            reparable.Reparate(playerColor);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Reparable>() != null)
        {
            reparable = other.GetComponent<Reparable>();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Leaving some other reparable keeps the current one.
        if (other.GetComponent<Reparable>() == reparable)
        {
            reparable = null;
        }
    }
}
