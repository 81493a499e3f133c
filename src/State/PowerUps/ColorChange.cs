/*
 * Power-up that swaps both players' colors on every Reparable when used, then hides itself.
 */
using UnityEngine;

public class ColorChange : PowerUp
{
    InteractableTimeHandler interactableTime;
    [SerializeField] BoxCollider powerUpCollider;
    [SerializeField] SpriteRenderer renderer;
    private void OnTriggerEnter(Collider other)
    {
        // Touching a player clears that player's IsUsingInteractable, so the handler can take
        // another power-up.
        if (other.CompareTag("Player"))
        {
            interactableTime = other.GetComponent<InteractableTimeHandler>();
            interactableTime.IsUsingInteractable = false;
        }
    }

    public override void Use(GameObject player)
    {
        GameManager.instance.ChangeColors();

        interactableTime = player.GetComponent<InteractableTimeHandler>();
        interactableTime.IsUsingInteractable = false;
        // The collider and sprite are turned off rather than the object being destroyed.
        powerUpCollider.enabled = false;
        renderer.enabled = false;
    }
}
