/*
 * A sprite particle that either faces the camera or points along its motion. When not facing the
 * camera, it stretches while travelling and relaxes to unit scale near the target. Colors can be
 * picked at random from colors, and initColor records the sprite color it ends up with.
 */
using UnityEngine;

public class Particle_Knob : Particle
{
    public float scaleSpeed = 4, faceSpeed = 10;

    public Vector3 targetScale;

    Vector3 prevPoint;

    public float maxScale = 4;
    public float forwardSpeed = 1;
    public bool lerpRotation = false;

    public Color[] colors;

    public Color initColor;

    public override void Start()
    {
        base.Start();

        // The z stretch grows with this particle's speed as 1 + speedToTarget * maxScale /
        // maxSpeedToTarget. For example, speed 1, maxScale 4 and maxSpeedToTarget 0.5 give 9.
        targetScale = new Vector3(1.2f, 1, (1 + speedToTarget * maxScale / maxSpeedToTarget));

        if (randomColor)
        {
            GetComponentInChildren<SpriteRenderer>().color = colors[Random.Range(0, colors.Length)];
        }

        initColor = GetComponentInChildren<SpriteRenderer>().color;
    }

    public override void Update()
    {
        // Rotation runs before the base class moves the particle. prevPoint is stored before the
        // move, so the next frame faces along the previous frame's displacement.
        UpdateRotation();
        base.Update();
    }

    void UpdateRotation()
    {
        if (faceCamera)
        {
            _transform.up = CameraBehavior.Instance.GetTransform.forward;
        }
        else
        {
            if (lerpRotation)
            {
                // MoveTowards on the direction vectors limits how far the facing can change each
                // frame to forwardSpeed * deltaTime.
                _transform.forward = Vector3.MoveTowards(_transform.forward, _transform.position - prevPoint, forwardSpeed * Time.deltaTime);
            }
            else
            {
                _transform.forward = _transform.position - prevPoint;
            }

            prevPoint = _transform.position;

            // Scale only changes on this non-camera-facing branch.
            if (nearTarget)
            {
                _transform.localScale = Vector3.Lerp(_transform.localScale, Vector3.one, scaleSpeed * Time.deltaTime);
            }
            else
            {
                _transform.localScale = Vector3.Lerp(_transform.localScale, targetScale, scaleSpeed * Time.deltaTime);
            }
        }
    }

    public override void Hide()
    {
        base.Hide();

        foreach (SpriteRenderer s in GetComponentsInChildren<SpriteRenderer>())
        {
        }
    }

    public override void Show()
    {
        base.Show();

        foreach (SpriteRenderer s in GetComponentsInChildren<SpriteRenderer>())
        {
        }
    }

    public override void Wave(float amount, float delay)
    {
        base.Wave(amount, delay);
    }

    void WaveDelay()
    {
        // Picks a new orbit radius between minDistance and maxDistance.
        RandomizeDistance();
    }
}
