/*
 * Changes how the camera frames the player when a Player-tagged collider enters or Trigger is
 * called. A SetAnchor trigger either gives CameraBehavior a player-relative offset taken from the
 * anchor (keepFollowingPlayer) or makes the camera glide to the anchor. It also picks what the
 * camera looks at, and can lock input behind a cutscene fade for transitionDuration. A Reset
 * trigger returns the camera to its initial parameters.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraAngleTrigger : MonoBehaviour {
    public enum Type {SetAnchor, Reset};
    public Type type;

    public bool triggerOnce;
    bool triggered;

    public float transitionDuration = 1;

	public bool keepFollowingPlayer;
    public bool lookAtPlayer;

	public Transform cameraAnchor;
    public Transform lookAtTarget;

    public bool lockOnMovement;
    public bool parentTargetToPlayer;

    Transform lookAtParent;
    Vector3 lookAtInitPos;

	void OnTriggerEnter(Collider other)
	{
        if (other.tag == Tags.Player)
        {
            Trigger();
        }
	}

    public void Trigger()
    {
        // Only triggerOnce blocks repeats; otherwise every entry applies the settings again.
        if(triggerOnce && triggered) { return; }

        triggered = true;

        if (type == Type.SetAnchor)
        {
            if (keepFollowingPlayer)
            {
                CameraBehavior.Instance.SetNewAnchor(cameraAnchor, true);
            }
            else
            {
                CameraBehavior.Instance.SetNewAnchor(cameraAnchor, false);
            }

            if (lookAtPlayer)
            {
                CameraBehavior.Instance.targetLookAt = Player.Instance.GetTransform;
            }
            else if(lookAtTarget != null)
            {
                CameraBehavior.Instance.targetLookAt = lookAtTarget;

                // The target is reparented under the player so it moves with them; SetParent keeps
                // its world position, which lookAtInitPos records along with the old parent.
                if (parentTargetToPlayer)
                {
                    lookAtParent = lookAtTarget.parent;
                    lookAtTarget.SetParent(Player.Instance.GetTransform);
                    lookAtInitPos = lookAtTarget.position;
                }
            }

            // Input stays locked until TriggerDelay, after transitionDuration, unlocks it and
            // fades the cutscene out.
            if (lockOnMovement)
            {
                TouchManager.Instance.Lock();
                Invoke("TriggerDelay", transitionDuration);
                Cutscene.Instance.FadeIn();
            }
        }
        else
        {
            CameraBehavior.Instance.ResetParams();

            if (parentTargetToPlayer && lookAtTarget != null)
            {
                lookAtTarget.position = lookAtInitPos;
                lookAtTarget.SetParent(lookAtParent);
            }
        }
    }

    void TriggerDelay()
    {
        TouchManager.Instance.Unlock();
        Cutscene.Instance.FadeOut();
    }

	public void OnDrawGizmos()
	{
		Gizmos.color = Color.magenta;

        if (type == Type.SetAnchor)
        {
            // Reads cameraAnchor for every SetAnchor trigger, so it must be assigned on those.
            Gizmos.DrawWireSphere(cameraAnchor.position, 0.3f);
            Gizmos.DrawLine(cameraAnchor.position, cameraAnchor.position + cameraAnchor.forward * 2);
        }

        if (lookAtTarget != null)
        {
            Gizmos.DrawWireSphere(lookAtTarget.position, 0.1f);
        }
	}
}
