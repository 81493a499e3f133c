/*
 * Makes a platform one-way: each physics step it compares every player's height with its own and
 * turns collision off below, on above.
 */
using UnityEngine;

public class Platform : MonoBehaviour
{
    [SerializeField] private Collider col;
    [SerializeField] float closerDistance;
    PlayerController[] pjs;
    private void Awake()
    {
        // Awake replaces any serialized collider with this object's own.
        col = GetComponent<Collider>();
    }

    private void Start()
    {
        pjs = GameManager.instance.pjs;
    }

    private void FixedUpdate()
    {
        CheckCollision();
    }

    void CheckCollision()
    {
        for (int i = 0; i < pjs.Length; i++)
        {
            // Only players below the platform, or within closerDistance above it, are updated.
            // With closerDistance 0.5 and the platform at y 2, a player at y 1 passes through and
            // one at y 2.3 collides. A player at y 3 keeps whatever state was last set.
            if (pjs[i].transform.position.y - transform.position.y < closerDistance)
            {
                if (transform.position.y > pjs[i].transform.position.y) {
                    Physics.IgnoreCollision(col, pjs[i].GetComponent<Collider>(), true);
                } else {
                    Physics.IgnoreCollision(col, pjs[i].GetComponent<Collider>(), false);
                }
            }
        }
    }
}
