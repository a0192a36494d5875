/*
 * Shows a mirrored double of the player while a trigger is active. TriggerStart places doubleObj
 * and its boids at the mirror image of the player's position, and TriggerExit hides and disables
 * them. Each frame, Update mirrors the WayPoint's position, puts rotationCenter there and moves
 * the double toward it at the player's maxSpeed unless a collider lies within collisionDistance.
 * GetPosition computes both mirror modes, and OnDrawGizmos draws the same construction in the
 * editor.
 */
using UnityEngine;

public class PlayerDuplicator : Triggerable
{
    public enum MirrorType
    {
        SimpleMirror,
        InverseMirror
    }

    public GameObject doubleObj;
    public LayerMask mirrorLayerMask;
    private bool active;
    public Transform middle;
    public TrailBoids boids;

    public LayerMask collisionLayerMask;
    public float collisionDistance = 1f;

    public Transform rotationCenter;
    public float distance;

    public MirrorType mirrorType;

    private void Start()
    {
        doubleObj.SetActive(false);
        boids.Disable();
    }

    public override void TriggerStart()
    {
        base.TriggerStart();
        if (!active)
        {
            Vector3 mirroredPosition = GetPosition(Player.Instance.GetTransform.position);
            doubleObj.transform.position = mirroredPosition;
            boids.Enable();
            boids.InitTrail();
            boids.SetPosition(mirroredPosition);

            active = true;
            doubleObj.SetActive(true);
        }
    }

    public override void TriggerExit()
    {
        base.TriggerExit();
        if (active)
        {
            active = false;
            doubleObj.SetActive(false);
            boids.Disable();

        }
    }


    private void Update()
    {
        if (active)
        {
            Vector3 newPosition = GetPosition(WayPoint.Instance.GetTransform.position);
            // Once the double sits on its target, the zero difference normalizes to a zero vector
            // and nothing moves.
            Vector3 direction = (newPosition - doubleObj.transform.position).normalized;

            // An obstacle ahead on collisionLayerMask holds the double in place for this frame,
            // while rotationCenter still moves to the target.
            bool hit = Physics.Raycast(doubleObj.transform.position, direction, collisionDistance, collisionLayerMask);

            rotationCenter.position = newPosition;

            if (!hit)
            {
                doubleObj.transform.Translate(direction * Player.Instance.maxSpeed * Time.deltaTime);
            }
        }
    }

    private Vector3 GetPosition(Vector3 origin)
    {
        RaycastHit hit;
        // Casts from origin along middle.forward for up to 10 units. If nothing on mirrorLayerMask
        // is hit, the double's current position is returned, so it stays where it is.
        if (Physics.Raycast(origin, middle.forward, out hit, 10f, mirrorLayerMask))
        {
            Gizmos.color = Color.magenta;
            // Reflects the origin through the hit point along forward: an origin 3 units in front
            // of the mirror gives a point 3 units beyond it.
            Vector3 mirroredPoint = hit.point + middle.forward * hit.distance;

            float mirrorDistance = Vector3.Distance(hit.point, middle.position);

            // The sign of the origin's offset along middle.right tells which side of middle it
            // lies on.
            float side = Vector3.Dot(middle.right, origin - middle.position);

            switch (mirrorType)
            {
                case MirrorType.SimpleMirror:
                    return mirroredPoint;
                case MirrorType.InverseMirror:
                    // InverseMirror also moves the point across middle by twice the hit point's
                    // distance from middle. For example, a hit point 1.5 units away gives a 3-unit
                    // shift toward the opposite side.
                    if (side < 0f)
                    {
                        return mirroredPoint + middle.right * mirrorDistance * 2f;
                    }
                    else
                    {
                        return mirroredPoint - middle.right * mirrorDistance * 2f;
                    }
            }
        }
        return doubleObj.transform.position;
    }

    public void OnDrawGizmos()
    {
        if (active)
        {
            Transform p = GameObject.FindGameObjectWithTag(Tags.Player).transform;
            Gizmos.DrawLine(p.position, p.position + middle.forward * 10f);
            RaycastHit hit;
            if (Physics.Raycast(p.position, middle.forward, out hit, 10f, mirrorLayerMask))
            {
                Gizmos.color = Color.magenta;
                // Only hits tagged Mirror are drawn, and the cyan sphere uses the InverseMirror
                // rule whatever mirrorType is set to.
                if (hit.collider.tag == "Mirror")
                {
                    Gizmos.DrawWireSphere(hit.point, 0.15f);
                    Vector3 mirroredPoint = hit.point + middle.forward * hit.distance;
                    Gizmos.DrawWireSphere(mirroredPoint, 0.5f);

                    Gizmos.color = Color.cyan;

                    float mirrorDistance = Vector3.Distance(hit.point, middle.position);

                    float side = Vector3.Dot(middle.right, p.position - middle.position);

                    if (side < 0f)
                    {
                        Gizmos.DrawWireSphere(mirroredPoint + middle.right * mirrorDistance * 2f, 0.5f);
                    }
                    else
                    {
                        Gizmos.DrawWireSphere(mirroredPoint - middle.right * mirrorDistance * 2f, 0.5f);
                    }
                }
            }
        }
    }
}
