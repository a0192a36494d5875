/*
 * Moves the camera every frame in one of two modes. With targetAnchor set it eases toward that
 * anchor's position and rotation. Otherwise, when enableMovement is on, it follows the player or a
 * fixed targetPosition at an offset of currDecal times distance. In either mode a set targetLookAt
 * replaces the rotation by turning forward toward it. Triggers reconfigure it through
 * SetNewAnchor, ChangeTargetPosition, SetToPlayer and ResetParams, which restores the values Start
 * records.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CameraBehavior : MonoBehaviour 
{
    Transform _transform;
    public static CameraBehavior Instance;
    public Camera _camera;

    public float duration = 1;
	public float speed = 5;
    public float prepositionnedMoveSpeed = 8;
	public Transform targetPosition;
    public bool followingPlayer;

    public float distance = 1;
    public float rotationSpeed = 10;
	public float rotationDistance = 2;

    public bool enableMovement, enableRotation;
	public Slider slider;

    public Quaternion initRot;
    Quaternion currRot;
    public Vector3 initDecal;
    public Vector3 currDecal;
    Vector3 saveDecal = Vector3.zero;
    float initSpeed;
    public float prepositionnedRotationSpeed = 1;

    public Transform targetAnchor;
    public Transform targetLookAt;

    public void ToggleRotation()
    {
        enableRotation = !enableRotation;
    }

    void Awake ()
	{
        Instance = this;  
	}

    /// <summary>
    /// initRot and initSpeed are saved here for ResetParams; a Lerp factor of 1 below snaps the
    /// rotation at once.
    /// </summary>
    void Start()
    {
        _transform = transform;
        initRot = _transform.rotation;
        initSpeed = speed;

        currRot = initRot;
        currDecal = initDecal;

        if (targetLookAt == null)
        {
            _transform.rotation = Quaternion.Lerp(_transform.rotation, currRot, 1);
        }
        else
        {
            _transform.forward = Vector3.Lerp(_transform.forward, (targetLookAt.position - _transform.position).normalized, 1);
        }
    }

    private void Update()
    {
        // An anchor takes priority and ignores enableMovement.
        if (targetAnchor != null)
        {
            UpdateExoticCamera();
        }
        else
        {
            if (enableMovement)
            {
                UpdateRegularCamera();
            }
        }
    }

    void UpdateRegularCamera()
    {   
        
        // The look-ahead point lies rotationDistance from the player toward the WayPoint: player
        // at (0,0,0), waypoint at (10,0,0) and rotationDistance 2 give (2,0,0).
        Vector3 lookAheadPoint = Player.Instance.GetTransform.position + (WayPoint.Instance.transform.position - Player.Instance.GetTransform.position).normalized * rotationDistance;

        if (followingPlayer)
        {
            // Within 0.5 of the waypoint the camera follows the player itself instead of the
            // look-ahead point.
            if ((Vector3.Distance(Player.Instance.GetTransform.position, WayPoint.Instance.transform.position) < 0.5f))
            {
                // A factor of speed * deltaTime, e.g. 5 * 0.016 = 0.08, closes 8% of the remaining
                // gap per frame.
                _transform.position = Vector3.Lerp(_transform.position, Player.Instance.GetTransform.position + currDecal * distance, speed * Time.deltaTime);
            }
            else
            {
                _transform.position = Vector3.Lerp(_transform.position, lookAheadPoint + currDecal * distance, speed * Time.deltaTime);
            }
        }
        else
        {
            _transform.position = Vector3.Lerp(_transform.position, targetPosition.position + currDecal * distance, speed * Time.deltaTime);   
        }

        if (targetLookAt == null)
        {
            // Without a look target the rotation eases toward currRot at a factor of just
            // deltaTime.
            _transform.rotation = Quaternion.Lerp(_transform.rotation, currRot, 1 * Time.deltaTime);
        }
        else
        {
            _transform.forward = Vector3.Lerp(_transform.forward, (targetLookAt.position - _transform.position).normalized, rotationSpeed * Time.deltaTime);
        }
    }

    void UpdateExoticCamera()
    {
        _transform.position = Vector3.Lerp(_transform.position, targetAnchor.position, prepositionnedMoveSpeed * Time.deltaTime);

        if (targetLookAt == null)
        {
            _transform.rotation = Quaternion.Lerp(_transform.rotation, targetAnchor.rotation, prepositionnedRotationSpeed * Time.deltaTime);
        }
        else
        {
            _transform.forward = Vector3.Lerp(_transform.forward, (targetLookAt.position - _transform.position).normalized, prepositionnedRotationSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// In follow mode the anchor becomes a player-relative offset and rotation taken at this
    /// moment, so the camera keeps that framing as the player moves. Otherwise the camera glides to
    /// the anchor itself until targetAnchor is cleared.
    /// </summary>
    public void SetNewAnchor(Transform t, bool _followingPlayer)
    {
        if (_followingPlayer)
        {
            targetAnchor = null;
            followingPlayer = _followingPlayer;
            currRot = t.rotation;
            currDecal = t.position - Player.Instance.GetTransform.position;
        }
        else
        {
            targetAnchor = t;
        }
    }

    /// <summary>
    /// Returns to Start's rotation and offset, following the player with movement on and no anchor
    /// or look target; DOKill stops any DOTween tweens on the camera transform.
    /// </summary>
    public void ResetParams()
    {
        currDecal = initDecal;
        currRot = initRot;

        speed = initSpeed;
        followingPlayer = true;

        enableRotation = false;
        enableMovement = true;
        targetAnchor = null;
        targetLookAt = null;

        transform.DOKill();
    }

    public void Disable()
    {
        enableMovement = false;
    }

    public void Enable()
    {
        enableMovement = true;
    }

    /// <summary>
    /// Snaps rather than eases, using initDecal instead of the current offset.
    /// </summary>
    public void Refresh()
    {
        SetToPlayer();
        ChangeCameraDistance(1);
        _transform.position = Player.Instance.GetTransform.position + initDecal;
    }

    public Transform GetTransform
    {
        get
        {
            return _transform;
        }
    }

    /// <summary>
    /// The argument is not used; the value comes from slider.
    /// </summary>
    public void ChangeValue(float f)
    {
        rotationSpeed = slider.value;
    }

    public void ChangeCameraDistance(float f)
    {
        distance = f;
    }

    /// <summary>
    /// Stops following the player, so the regular update moves toward t.
    /// </summary>
    public void ChangeTargetPosition(Transform t)
    {
        targetPosition = t;
        followingPlayer = false;
    }

    /// <summary>
    /// followingPlayer is set after ChangeTargetPosition clears it, so the regular update uses the
    /// player look-ahead path.
    /// </summary>
    public void SetToPlayer()
    {
        Instance.ChangeTargetPosition(Player.Instance.transform);
        followingPlayer = true;
    }
}
