/*
 * Keeps an object pinned to the ground below it each frame with a short downward raycast, and
 * raises a falling flag once ground has been missing long enough. While gravity is enabled, Update
 * checks for ground. On a hit it snaps the object to the hit point; on a miss it hands over to
 * Fall, which counts time in the air. Subclasses can override Update, Fall and the gizmo drawing,
 * and DisableGravity and EnableGravity switch the whole check off and on.
 */
using UnityEngine;

public class Fallable : MonoBehaviour
{
    [Header("Air Physics")]
    public LayerMask fallLayerMask;
    public bool castSecundaryRay;
    public bool falling;

    [Header("Vitesse de chute")]
    public float fallSpeed = 1f;

    private Transform _transform;
    public Transform GetTransform { get => _transform; }

    public float fallCollisionDistance = 0.1f;
    public float fallCollisionBuffer = 0.1f;
    public float rayDecal = 0.1f;
    public bool enableFall;
    public float timeToFall = 0.7f;
    float timeFalling;
    public bool gravityEnabled = true;

    /// <summary>
    /// Caches the transform in Awake so that subclasses reading GetTransform in their own Start
    /// already have it.
    /// </summary>
    public virtual void Awake()
    {
        _transform = GetComponent<Transform>();
    }
    public virtual void Start()
    {

    }

    public void DisableGravity()
    {
        gravityEnabled = false;
        falling = false;
    }

    public void EnableGravity()
    {
        gravityEnabled = true;
    }

    public virtual void GetHitInfo(RaycastHit hit)
    {

    }

    Vector3 groundPosition;
    public virtual void Update()
    {

        if (gravityEnabled){
            // The ray starts fallCollisionBuffer above the pivot and spans buffer plus
            // fallCollisionDistance, so with both at 0.1 it runs from 0.1 above the pivot to 0.1
            // below it.
            var sourcePosition = GetTransform.position + Vector3.up * fallCollisionBuffer;
            if (Physics.Raycast(sourcePosition, Vector3.down, out RaycastHit hit, fallCollisionBuffer + fallCollisionDistance, fallLayerMask))
            {
                timeFalling = 0;
                GetTransform.position = Vector3.Lerp(GetTransform.position, hit.point, Time.deltaTime);
                GetTransform.position = hit.point;
                falling = false;
            }
            else
            {
                Fall(hit);
            }
        } 
    }

    public virtual void Fall(RaycastHit hit)
    {
        // Time adds up only across consecutive misses, since any hit resets it; with timeToFall at
        // 0.7 the flag turns on after 0.7 s in the air.
        timeFalling += Time.deltaTime;
        if (timeFalling >= timeToFall)
        {
            falling = true;
        }
    }

    public virtual void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        var sourcePosition = transform.position + Vector3.up * fallCollisionBuffer;
        if (Physics.Raycast(sourcePosition, Vector3.down, out RaycastHit hit, fallCollisionBuffer + fallCollisionDistance, fallLayerMask))
            {
            Gizmos.DrawLine(sourcePosition, hit.point);
            Gizmos.DrawSphere(hit.point, 0.15f);
        }
        else
        {
            Gizmos.DrawLine(sourcePosition, sourcePosition + Vector3.down * (fallCollisionBuffer + fallCollisionDistance));
        }
    }


}
