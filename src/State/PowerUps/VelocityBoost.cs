/*
 * Speed power-up that adds playerVelocity to the player's Speed and restores base speed after
 * powerUpTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VelocityBoost : PowerUp
{
    [SerializeField] float playerVelocity;
    [SerializeField] float buildingVelocity;

    [SerializeField] float powerUpTime;

    [SerializeField] BoxCollider powerUpCollider;
    [SerializeField] SpriteRenderer renderer;

    PlayerController playerController;
    InteractableTimeHandler interactableTime;

    public override void Use(GameObject player)
    {
        if (playerController == null) {
            playerController = player.GetComponent<PlayerController>();
        }
        playerController.Speed += playerVelocity;

        // The coroutine is started by its name string, so it must match the Timer method's name.
        StartCoroutine("Timer");
    }

    IEnumerator Timer()
    {
        yield return new WaitForSeconds(powerUpTime);
        // ResetSpeed sets Speed back to the base value rather than subtracting the boost.
        // Destroy(this) removes only this component.
        interactableTime.IsUsingInteractable = false;
        playerController.ResetSpeed();
        Destroy(this);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Caches the player's components for Timer and hides the pickup while the timer runs.
            playerController = other.GetComponent<PlayerController>();
            interactableTime = other.GetComponent<InteractableTimeHandler>();

            powerUpCollider.enabled = false;
            renderer.enabled = false;
        }
    }
}
