/*
 * Makes one light puzzle zone current when the player stays inside its trigger, and the static
 * reference keeps at most one zone current. Activation moves the previous zone's blocker back to
 * layer 0, puts this zone's blocker on layer 13 and enables both light meshes. LightSource later
 * calls HandleOnShockWave on the current zone to show the shadow.
 */
using UnityEngine;

public class LightPuzzleTrigger : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances; LightSource reads it to decide whether shadow changes apply.
    /// </summary>
    public static LightPuzzleTrigger currentLightPuzzleTrigger;
    public Transform lightBlocker;
    public float distance = 5.0f;
    public float lightStayDuration = 10.0f;
    public bool followDistance;
    public bool followHeight;
    private bool active;

    private void Start()
    {
        SetUnactive();
    }

    private void OnTriggerStay(Collider other)
    {
        // Ignores further stays once the zone is active.
        if (active) { return; }
        if (other.tag == Tags.Player)
        {
            SetActive();
        }
    }

    public void SetActive()
    {
        active = true;
        if (currentLightPuzzleTrigger != null)
        {
            currentLightPuzzleTrigger.SetUnactive();
        }
        lightBlocker.gameObject.layer = 13;
        currentLightPuzzleTrigger = this;
        LightMesh_Permanent.Instance.Enable();
        LightMesh_ShockWave.Instance.Enable();
    }

    public void SetUnactive()
    {
        active = false;
        lightBlocker.gameObject.layer = 0;
    }

    public void HandleOnShockWave()
    {
        LightMesh_ShockWave.Instance.ShowShadow();
    }

    private void OnDrawGizmos()
    {
        if (lightBlocker != null)
        {
            Gizmos.color = Color.yellow;
            Gizmos.matrix = transform.localToWorldMatrix;
            Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
            Gizmos.matrix = lightBlocker.localToWorldMatrix;
            Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
            Vector3 lightPosition = FindObjectOfType<LightSource>().transform.position;
            Vector3 dir = lightBlocker.position - lightPosition;
            // Example: with the blocker at (2,3,0), the light at (0,0,0) and followHeight off, dir
            // is (2,0,0), so targetPos is (2,3,0) + (1,0,0) * 5 = (7,3,0); with followDistance on,
            // it is (4,3,0) instead.
            if (!followHeight) { dir.y = 0; }

            Vector3 targetPos = lightBlocker.position + dir.normalized * distance;

            if (followDistance)
            {
                targetPos = lightBlocker.position + dir;
            }




            Gizmos.matrix = Matrix4x4.identity;
            Gizmos.DrawWireSphere(targetPos, 1);
            Gizmos.DrawLine(lightBlocker.position, targetPos);
        }
    }
}
