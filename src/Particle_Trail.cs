/*
 * A particle drawn with a TrailRenderer, optionally in a random color. Unless faceCamera is set,
 * its trail time shrinks toward minScale while the player's NavMeshAgent has a path and grows
 * toward maxScale otherwise.
 */
using UnityEngine;

public class Particle_Trail : Particle
{
    public float scaleSpeed = 4, faceSpeed = 10;
    TrailRenderer trailRenderer;

    public Vector3 targetScale;
    Vector3 prevPoint;
    public float maxScale = 4;
    public float minScale = 1f;
    public bool scaleOnMove = true;
    public float forwardSpeed = 1;

    public override void Start()
    {
        base.Start();

        trailRenderer = GetComponentInChildren<TrailRenderer>();

        if (randomColor)
        {
            Color newCol = Random.ColorHSV();
            // Start and end use the same random color, so the trail keeps one hue along its
            // length.
            trailRenderer.startColor = newCol;
            trailRenderer.endColor = newCol;
        }
    }
    public override void Update()
    {
        // Unlike Particle_Knob, the rotation update runs after the base class movement.
        base.Update();
        UpdateRotation();
    }

    void UpdateRotation()
    {
        if (faceCamera)
        {
            _transform.up = CameraBehavior.Instance.GetTransform.forward;
        }
        else
        {
            if (scaleOnMove)
            {
                if (Player.Instance.NavMeshAgent.hasPath)
                {
                    // Trail time changes by scaleSpeed seconds per second. For example, at
                    // scaleSpeed 4 it takes 0.75 seconds to go from 4 down to 1.
                    trailRenderer.time = Mathf.MoveTowards(trailRenderer.time, minScale, scaleSpeed * Time.deltaTime);
                }
                else
                {
                    trailRenderer.time = Mathf.MoveTowards(trailRenderer.time, maxScale, scaleSpeed * Time.deltaTime);
                }
            }
        }
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void Show()
    {
        base.Show();
    }
}
