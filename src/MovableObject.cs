/*
 * Moves the object along a chain of waypoints, the children of pathParent, once it is activated.
 * Start caches the waypoints. Activate sets moving, starts the looping sound and an optional
 * rotation tween, and can hand the camera to this object while touch input is locked. Update then
 * steps toward each waypoint in turn. After the last one, EndMovement stops or swaps the sound and
 * tweens onto the final point. If the camera followed, it returns the camera to the player one
 * second later.
 */
using DG.Tweening;
using UnityEngine;

public class MovableObject : Activable
{
    [Header("Where the object will go at activation")] public Transform pathParent;
    private Transform[] path;
    [Header("Rotation")] public bool followRotation;

    [Header("Sound")] public AudioSource loopAudioSource;
    public AudioClip loopClip;
    public AudioClip stopClip;

    private int pathIndex;
    private bool moving;
    [Header("Position")] public float moveDuration = 1f;
    public float moveSpeed = 1f;

    public float rotationDuration = 1.5f;
    public int layer = 9;
    public bool cameraFollowsMovement;
    public bool walkableOnActivate;
    public GameObject obstacle;

    public Fountain fountain;

    public override void Start()
    {
        base.Start();

        loopAudioSource.Stop();

        // GetComponentsInChildren also returns pathParent's own Transform as the first entry, so
        // index 0 is skipped. For example, a parent with 3 children gives 4 transforms and a path
        // of length 3.
        Transform[] allChilds = pathParent.GetComponentsInChildren<Transform>();
        path = new Transform[allChilds.Length - 1];

        for (int i = 1; i < allChilds.Length; i++)
        {
            path[i - 1] = allChilds[i];
        }
    }

    public override void Update()
    {
        base.Update();

        if (moving)
        {
            // Moves at most moveSpeed * deltaTime per frame, which is about 0.017 units per frame
            // at moveSpeed 1 and 60 fps.
            GetTransform.position = Vector3.MoveTowards(transform.position, path[pathIndex].position, moveSpeed * Time.deltaTime);

            // Coming within 0.3 units counts as reaching the waypoint. Once pathIndex reaches
            // path.Length, moving turns false, so EndMovement runs once per activation.
            if (Vector3.Distance(transform.position, path[pathIndex].position) < 0.3f)
            {
                pathIndex++;

                if (pathIndex == path.Length)
                {
                    EndMovement();
                }
            }
        }
    }

    void EndMovement()
    {
        moving = false;

        if (stopClip != null)
        {
            loopAudioSource.loop = false;
            loopAudioSource.clip = stopClip;
            loopAudioSource.Play();
        }
        else
        {
            loopAudioSource.Stop();
        }

        // The tween closes the gap of up to 0.3 units that the reach threshold leaves.
        GetTransform.DOMove(path[path.Length - 1].position, moveDuration);

        if (cameraFollowsMovement == true)
        {
            // Invoke takes the method name as a string, so renaming ResetCamToPlayer stops this
            // call without a compile error.
            Invoke("ResetCamToPlayer", 1);
        }
    }

    void ResetCamToPlayer()
    {
        CameraBehavior.Instance.ChangeTargetPosition(WayPoint.Instance.transform);
        TouchManager.Instance.Unlock();
    }

    public override void Activate()
    {
        base.Activate();

        moving = true;

        if (followRotation)
        {
            // The rotation runs over rotationDuration, separately from the movement, and always
            // aims at the last waypoint's rotation.
            GetTransform.DORotateQuaternion(path[path.Length - 1].rotation, rotationDuration);
        }

        gameObject.layer = layer;

        if (walkableOnActivate == true)
        {
            // This overrides the configurable layer with 9 and needs a BoxCollider on this object.
            gameObject.layer = 9;
            GetComponent<BoxCollider>().enabled = true;
        }

        if (fountain != null)
        {
            fountain.ChangePath();
        }

        // While GemManager is loading, the object still moves, but the camera is not switched and
        // no loop sound plays.
        if (!GemManager.Instance.loading)
        {
            if (cameraFollowsMovement == true)
            {
                CameraBehavior.Instance.ChangeTargetPosition(transform);
                TouchManager.Instance.Lock();
            }

            loopAudioSource.loop = true;
            loopAudioSource.clip = loopClip;
            loopAudioSource.Play();
        }
    }

    public override void OnDrawGizmos()
    {
        base.OnDrawGizmos();

        if (pathParent == null)
        {
            Gizmos.color = Color.red;
            // A red sphere of radius 3 flags a missing pathParent in the editor.
            Gizmos.DrawWireSphere(transform.position, 3);
            return;
        }

        Transform[] allChilds = pathParent.GetComponentsInChildren<Transform>();

        Gizmos.color = Color.blue;
        // This needs at least one child under pathParent, because index 1 is the first waypoint.
        Gizmos.DrawLine(transform.position, allChilds[1].position);

        for (int i = 1; i < allChilds.Length; i++)
        {
            Gizmos.DrawWireSphere(allChilds[i].position, 0.3f);

            if (i < allChilds.Length - 1)
            {
                Gizmos.DrawLine(allChilds[i].position, allChilds[i + 1].position);
            }
        }
    }
}
