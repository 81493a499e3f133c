/*
 * Lets a player hold one power-up at a time. Touching an Interactable while free plays the pickup
 * sound, marks the player busy and calls the power-up's Use; each power-up clears the flag when it
 * is done.
 */
using UnityEngine;

public class InteractableTimeHandler : MonoBehaviour
{
    public bool IsUsingInteractable { get; set; }

    PowerUp currentPowerUp;

    [SerializeField] private AudioSource pickUpAud;
    [SerializeField] private AudioClip pickupSound;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Interactable") && !IsUsingInteractable)
        {
            pickUpAud.PlayOneShot(pickupSound);
            IsUsingInteractable = true;
            currentPowerUp = other.GetComponent<PowerUp>();
            currentPowerUp.Use(gameObject);
        }
    }
}
