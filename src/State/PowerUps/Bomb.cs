/*
 * Bomb power-up whose trigger starts the damage animation on any Wall, Windows or Crack piece it
 * touches.
 */
using UnityEngine;

public class Bomb : PowerUp
{
    public GameObject explosion;

    private void Awake()
    {
        // Ignores collisions with the first object tagged Player found in the scene.
        Physics.IgnoreCollision(GameObject.FindGameObjectWithTag("Player").GetComponent<Collider>(), GetComponent<Collider>());
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("Hey");
        Debug.Log(other.tag);
        if (other.CompareTag("Wall")  || other.CompareTag("Windows") || other.CompareTag("Crack"))
        {
            other.GetComponent<Reparable>().DestroyAnimation();
            Debug.Log("Hola");
        }
    }
}
