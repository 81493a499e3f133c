/*
 * Base for power-ups; both Use overloads do nothing unless overridden.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour
{
    public virtual void Use()
    {

    }

    public virtual void Use(GameObject player)
    {

    }

    
}
