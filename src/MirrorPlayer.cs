/*
 * Walks a target transform along waypoints taken from wayPointParent's descendants, but only as
 * far as targetIndex, which NextWayPoint raises one step at a time. A forward raycast halts it
 * while something on collisionLayerMask is within collisionDistance. Stop pauses it for half a
 * second, and Reset returns it and its boids to the first waypoint.
 */
using UnityEngine;

public class MirrorPlayer : MonoBehaviour
{
    public Transform targetTransform;
    public Transform wayPointParent;
    public Transform[] wayPoints;
    private bool moving = true;
    public float speed = 1.0f;
    private int currentIndex;
    public int targetIndex;
    public TrailBoids boids;
    public float collisionDistance = 1.0f;
    public LayerMask collisionLayerMask;
    private float timer;
    private bool blocked;

    private void Start()
    {
        // The result lists wayPointParent itself first, so that entry is skipped: a parent with
        // children A, B and C yields waypoints A, B, C in hierarchy order.
        Transform[] tList = wayPointParent.GetComponentsInChildren<Transform>();
        wayPoints = new Transform[tList.Length - 1];

        for (int i = 1; i < tList.Length; i++)
        {
            wayPoints[i - 1] = tList[i];
        }

        targetTransform.position = wayPoints[0].position;
    }

    private void Update()
    {
        if (moving)
        {
            Vector3 destination = wayPoints[currentIndex].position;
            Vector3 direction = (destination - targetTransform.position).normalized;
            if (!blocked)
            {
                targetTransform.position = Vector3.MoveTowards(targetTransform.position, destination, speed * Time.deltaTime);
                // Within 0.2 units of a waypoint it moves on to the next, unless it has reached
                // targetIndex, where it waits.
                if (Vector3.Distance(targetTransform.position, wayPoints[currentIndex].position) < .2f)
                {
                    if (currentIndex < targetIndex)
                    {
                        currentIndex++;
                    }
                }

                if (Physics.Raycast(targetTransform.position, direction, collisionDistance, collisionLayerMask))
                {
                    blocked = true;
                }

            }
            else
            {
                // While blocked it does not move; it resumes once the ray from its position no
                // longer hits anything.
                if (!Physics.Raycast(targetTransform.position, direction, collisionDistance, collisionLayerMask))
                {
                    blocked = false;
                }
            }

        }
        else
        {
            if (timer > 0)
            {
                timer -= Time.deltaTime;
            }
            else
            {
                // Once the timer set by Stop has run out, movement resumes on its own.
                moving = true;
            }
        }
    }

    public void Stop()
    {
        moving = false;
        timer = .5f;
    }

    public void Move()
    {
        moving = true;
    }

    public void NextWayPoint()
    {
        // Capped so targetIndex never passes the last waypoint.
        if (targetIndex < wayPoints.Length - 1)
        {
            targetIndex++;
        }
    }

    public void Reset()
    {
        boids.SetPosition(wayPoints[0].position);
        currentIndex = 0;
        targetIndex = 0;
        targetTransform.position = wayPoints[0].position;
        boids.ResetTrail();
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // Rebuilt on every draw so the editor shows the waypoints before Start has run.
        Transform[] tList = wayPointParent.GetComponentsInChildren<Transform>();
        wayPoints = new Transform[tList.Length - 1];

        for (int i = 1; i < tList.Length; i++)
        {
            wayPoints[i - 1] = tList[i];
        }

        foreach (var item in wayPoints)
        {
            Gizmos.DrawWireSphere(item.position, .15f);
        }

        for (int i = 0; i < wayPoints.Length - 1; i++)
        {
            Gizmos.DrawLine(wayPoints[i].position, wayPoints[i + 1].position);
        }
    }
}
