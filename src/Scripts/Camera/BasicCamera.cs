/*
 * Moves the camera toward a target point each frame, with GameManager retargeting it when a match
 * ends.
 */
using UnityEngine;

public class BasicCamera : MonoBehaviour
{
    [SerializeField] private Vector3 targetPos;
    [SerializeField] private float speed;

    private void Start()
    {
        // Start overwrites any serialized target with this fixed point.
        targetPos.Set(-1.06f, 17f, -14.38f);
    }

    private void Update()
    {
        // MoveTowards never overshoots, so speed is in units per second.
        transform.position = Vector3.MoveTowards(transform.position, targetPos, speed * Time.deltaTime);
    }

    public void SetTargetPos(Vector3 newTargetPos)
    {
        targetPos = newTargetPos;
    }
}
