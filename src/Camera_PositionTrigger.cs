/*
 * Trigger volume that points CameraBehavior at the player or at targetPosition when triggered. If
 * hasDelay is set with a positive delay, it later retargets the camera at the WayPoint. Without a
 * targetPosition it deactivates itself at Start and TriggerStart does nothing.
 */
using UnityEngine;

public class Camera_PositionTrigger : Triggerable
{
    [Header("Is The Target The Player ?")]
    public bool targetOnPlayer;
    [Header("The object the camera will center on")]
    public Transform targetPosition;
    [Header("Does the camera target change has an ending ?")]
    public bool hasDelay;
    [Header("The duration of the camera change")]
    public float delay;

    void Start()
    {
        if(targetPosition == null) { gameObject.SetActive(false); }
    }

    public override void TriggerStart()
    {
        if (targetPosition == null) { return; }

        base.TriggerStart();

        if (targetOnPlayer)
        {
            CameraBehavior.Instance.SetToPlayer();
        }
        else
        {
            CameraBehavior.Instance.ChangeTargetPosition(targetPosition);
        }

        if (hasDelay && delay > 0)
        {
            Invoke("TriggerDelay", delay);
        }
    }

    /// <summary>
    /// The camera ends on the WayPoint, not on what it followed before the trigger.
    /// </summary>
    void TriggerDelay()
    {
        CameraBehavior.Instance.ChangeTargetPosition(WayPoint.Instance.transform);   
    }

    void OnDrawGizmos()
    {
        if (targetPosition != null)
        {
            Gizmos.color = Color.magenta;
            Gizmos.DrawWireCube(transform.position, transform.localScale + Vector3.one * 0.1f);
            Gizmos.DrawLine(transform.position, targetPosition.position);
            Gizmos.DrawWireSphere(targetPosition.position, 0.2f);
        }
    }
}
