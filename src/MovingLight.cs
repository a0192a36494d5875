/*
 * Moves a spot light back and forth along waypoints, the children of pathParent, pausing at each
 * one. Every frame it also places a platform just beyond lightBlocker, facing away from the light.
 * Update alternates between a tween phase of tweenTime seconds and a wait phase of timeAtEachPoint
 * seconds. When a wait ends, index steps in ping-pong order and UpdatePosition starts new tweens.
 * UpdateSpotLight keeps the spot angle and the cone mesh scale in step.
 */
using UnityEngine;
using DG.Tweening;

public class MovingLight : MonoBehaviour
{
    [HideInInspector] public Transform pathParent;
    Transform[] path;

    public float timeAtEachPoint = 1;
    public float tweenTime = 0;

    bool tweening = true;

    [HideInInspector] public int index = 0;

    float timer = 0;

    bool backward = false;

    [Range(10, 90)]
    public float angle = 10;

    public float distance = 5;

    public Transform platformTransform;

    [HideInInspector] public Light spotLight;

    [HideInInspector] public Transform coneMeshTransform;
    [HideInInspector] public Vector2 coneScaleRange;
    public Transform lightBlocker;

    void Start()
    {
        UpdateSpotLight();

        // Entry 0 is pathParent itself, so the path starts at entry 1.
        Transform[] allChilds = pathParent.GetComponentsInChildren<Transform>();
        path = new Transform[allChilds.Length - 1];

        for (int i = 0; i < path.Length; i++)
        {
            path[i] = allChilds[i + 1];
        }

        // Starts the first tween toward path[0], which puts Update into its tween phase.
        UpdatePosition();
    }

    void Update()
    {
        timer += Time.deltaTime;

        Vector3 offset = lightBlocker.position - transform.position;
        // The platform sits half its z scale beyond the blocker along the light-to-blocker
        // direction, kept at its own height. For example, with the light at the origin, the
        // blocker at (0,0,4) and a platform z scale of 2, it goes to z = 5.
        Vector3 offsetPos = lightBlocker.position + offset.normalized * (platformTransform.localScale.z / 2);
        offsetPos.y = platformTransform.position.y;
        platformTransform.position = offsetPos;
        platformTransform.forward = offset;

        if (tweening)
        {
            // The timer is shared by both phases: it counts to tweenTime, then resets and times
            // the wait. With tweenTime 0 the tween phase ends on the next frame.
            if (timer >= tweenTime)
            {
                tweening = false;
                timer = 0;
            }
        }

        else if (timer >= timeAtEachPoint)
        {
            // Ping-pong traversal: with 4 points the index goes 0,1,2,3,2,1,0,1,... A path of one
            // point stays on index 0.
            if (backward)
            {
                index = Mathf.Max(index - 1, 0);

                if (index == 0)
                {
                    backward = false;
                }
            }
            else
            {
                index = Mathf.Min(index + 1, path.Length - 1);

                if (index == path.Length - 1)
                {
                    backward = true;
                }
            }

            UpdatePosition();
            timer = 0;
        }
    }

    public void UpdateSpotLight()
    {
        spotLight.spotAngle = angle;

        // Cone scale grows in proportion to the angle and reaches coneScaleRange.y at 90 degrees.
        // For example, angle 45 with y = 2 gives a scale of 1.
        float coneScale = angle * coneScaleRange.y / 90;
        coneMeshTransform.localScale = new Vector3(coneScale, coneScale, coneMeshTransform.localScale.z);
    }

    void UpdatePosition()
    {
        // Setting tweening makes Update time the tween before it starts counting the wait.
        tweening = true;

        transform.DOMove(path[index].position, tweenTime);
        transform.DORotateQuaternion(path[index].rotation, tweenTime);
    }

    void OnDrawGizmos()
    {
        Transform[] allChilds = pathParent.GetComponentsInChildren<Transform>();

        Gizmos.color = Color.yellow;
        Gizmos.matrix = platformTransform.localToWorldMatrix;
        Gizmos.DrawWireCube(Vector3.zero, Vector3.one);

        Gizmos.matrix = Matrix4x4.identity;

        // Connecting lines are drawn only when there are at least two waypoints.
        for (int i = 1; i < allChilds.Length; i++)
        {
            if (allChilds.Length > 2)
            {
                if (i < allChilds.Length - 1)
                {
                    Gizmos.color = Color.grey;
                    Gizmos.DrawLine(allChilds[i].position, allChilds[i + 1].position);
                }
            }

            Gizmos.color = Color.yellow;
            Gizmos.DrawCube(allChilds[i].position, Vector3.one * 0.1f);
            Gizmos.DrawRay(allChilds[i].position, allChilds[i].forward * 0.25f);
        }
    }
}
