/*
 * A particle that orbits a target transform. Start randomizes its speeds, orbit distance, axis and
 * direction. Each Update checks whether it is within distanceToRotate of the target, then moves
 * toward a point. By default that point comes from rotating the current offset a little around
 * rotationAxis; with straightRotation it comes from rotating a fixed direction by an accumulated
 * angle. Far from the target the radius is scaled by regroupToCenterAmount so particles gather in,
 * and near it the full currentDistance is used. Subclasses fill in Hide, Show and Wave.
 */
using UnityEngine;

public class Particle : MonoBehaviour
{

    protected Transform _transform;
    [SerializeField] private Transform _targetTransform;

    public bool faceCamera;
    private Vector3 rotationDirection = new Vector3();

    private Vector3 TargetPosition
    {
        get
        {
            return _targetTransform.position;
        }
    }

    public Vector3 rotationAxis = Vector3.one;

    [Header("Rotation Speed")]
    public float currentRotationSpeed = 2f;

    public float minRotationSpeed = 10, maxRotationSpeed = 50;

    [Space]
    [Header("Distance To Center")]
    public float currentDistance = 0.0f;

    public float minDistance = 0.2f, maxDistance = 1f;

    [Space]
    [Header("Speed To Target")]
    public float speedToTarget = 0.5f;

    public float minSpeedToTarget = 2f, maxSpeedToTarget = 0.5f;

    [Space]
    [Header("Color")]
    public bool randomColor = false;

    public float fadeDuration = 0.25f;

    private float currentAngle = 0;
    protected Vector3 targetPoint;

    [Space]
    [Header("Other Params")]
    public bool straightRotation = false;
    public bool lerpMovement = false;

    public float regroupToCenterAmount = 0.2f;

    protected bool nearTarget = false;
    public float distanceToRotate = 1;
    public Transform GetTranform
    {
        get
        {
            return _transform;
        }
    }
    public virtual void Start()
    {
        _transform = GetComponent<Transform>();
        RandomizeParams();
    }

    public virtual void Update()
    {
        // nearTarget is protected so that subclasses can read it and change their scaling.
        nearTarget = Vector3.Distance(_transform.position, TargetPosition) < distanceToRotate;
        UpdatePosition();
    }

    void UpdatePosition()
    {
        if (!straightRotation)
        {
            // Rotates by currentRotationSpeed * deltaTime degrees each frame. For example, a speed
            // of 30 at 60 fps gives 0.5 degrees per frame.
            Quaternion rot = Quaternion.AngleAxis(currentRotationSpeed * Time.deltaTime, rotationAxis);
            Vector3 offset = _transform.position - TargetPosition;
            offset = rot * offset;

            if (!nearTarget)
            {
                // Far from the target the radius shrinks. For example, a distance of 1 with a
                // regroup amount of 0.2 gives 0.2.
                targetPoint = TargetPosition + offset.normalized * currentDistance * regroupToCenterAmount;
            }
            else
            {
                targetPoint = TargetPosition + offset.normalized * currentDistance;
            }
        }
        else
        {
            Quaternion rot = Quaternion.AngleAxis(currentAngle, rotationAxis);

            if (!nearTarget)
            {
                // rotationDirection is not normalized. Its random components lie in -1 to 1, so
                // the radius is also scaled by its length, which is at most about 1.73.
                targetPoint = TargetPosition + rot * (rotationDirection * currentDistance * regroupToCenterAmount);
            }
            else
            {
                targetPoint = TargetPosition + rot * (rotationDirection * currentDistance);
            }
        }
        

        if (lerpMovement)
        {
            // Lerp moves a fraction of the remaining distance each frame, easing in near the
            // point. MoveTowards moves a fixed step instead.
            _transform.position = Vector3.Lerp(_transform.position, targetPoint, speedToTarget * Time.deltaTime);
        }
        else
        {
            _transform.position = Vector3.MoveTowards(_transform.position, targetPoint, speedToTarget * Time.deltaTime);
        }

        // The angle grows in both modes but is read only when straightRotation is on.
        currentAngle += currentRotationSpeed * Time.deltaTime;
    }

    void RandomizeParams()
    {
        currentRotationSpeed = Random.Range(minRotationSpeed, maxRotationSpeed);
        RandomizeDistance();
        speedToTarget = Random.Range(minSpeedToTarget, maxSpeedToTarget);

        RandomizeAxis();

        rotationDirection = new Vector3(Random.Range(-1.0f, 1f), Random.Range(-1.0f, 1f), Random.Range(-1.0f, 1f));
    }

    public void RandomizeAxis()
    {
        rotationAxis = new Vector3(Random.Range(-1.0f, 1f), Random.Range(-1.0f, 1f), Random.Range(-1.0f, 1f));
    }

    public void RandomizeDistance()
    {
        currentDistance = Random.Range(minDistance, maxDistance);
    }

    public void Destroy()
    {
        Hide();
        // The object is removed after fadeDuration, giving Hide's effect that long to play.
        Destroy(gameObject, fadeDuration);
    }

    public virtual void Hide()
    {

    }

    public virtual void Show()
    {

    }

    public void SetParticleTarget(Transform newTarget)
    {
        _targetTransform = newTarget;
    }

    public virtual void Wave(float amount, float delay)
    {
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireSphere(targetPoint, 0.05f);
    }
}
