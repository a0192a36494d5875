/*
 * Each frame it orbits `rotateTarget` around `target` about `axis`, then holds it exactly
 * `distance` from `target`. This object moves toward `rotateTarget` at `movementSpeed` units per
 * second, and K calls ResetRotateTargetPos.
 */
using UnityEngine;

public class RotationTest : MonoBehaviour
{
    public Transform target;
    public Vector3 axis;
    public Transform rotateTarget;

    public float angleSpeed = 5;
    public float movementSpeed = 1f;

    Vector3 targetPosition = Vector3.zero;

    public float distance = 1f;
    public float mult = 1;
    public float buffer = 1;
    // Use this for initialization
    void Start()
    {
        ResetRotateTargetPos();
    }


    void ResetRotateTargetPos()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.K))
        {
            ResetRotateTargetPos();
        }

        transform.position = Vector3.MoveTowards(transform.position, rotateTarget.position, movementSpeed * Time.deltaTime);

        rotateTarget.RotateAround(target.position, axis, angleSpeed * Time.deltaTime);
        // Rescaling the offset fixes the orbit radius at `distance`, whatever the starting gap.
        rotateTarget.position = target.position + (rotateTarget.position - target.position).normalized * distance;
    }
}
