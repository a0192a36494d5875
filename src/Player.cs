/*
 * Moves the player in a straight line toward a tapped point, checks each frame for walls and
 * unsafe ledges ahead, keeps it snapped to the ground and records the last safe ground position.
 * MoveTo sets the target, the waypoint marker and the tap sound. Update walks toward the target
 * and calls Stop when CanMove refuses. Fall returns the player to the recorded ground, while a
 * Kill trigger runs a timed respawn that locks touch input and warps to lastSpawnPoint. Awake
 * points the static Instance at this object, and OnDestroy saves the position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;

public class Player : Fallable {
    public delegate void OnRespawn ();
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened Player; Hide and Show reach the
    /// boids through it.
    /// </summary>
    public static Player Instance;

    private NavMeshAgent _agent;
    private ParticleSystem _particleSystem;

    private Animator _animator;

    /// <summary>
    /// Start sets it to the current position, so the player stays put until the first MoveTo or
    /// Stop changes it.
    /// </summary>
    private Vector3 targetDestination;
    
    [Space]
    [Header ("Speed")]
    public float maxSpeed = 2f;
    /// <summary>
    /// Arrival radius: inside it Update stops translating, hides the waypoint once and fades the
    /// loop sound out.
    /// </summary>
    public float distanceToStopAtWaypoint = 0.15f;
    public float acceleration = 1f;
    public float maximumTravelDistance = 5f;
    public float rotationSpeed = 10f;
    bool enableMovement = true;

    [Header("Components")]
    public Transform meshTransform;

    [Space]
    [Header ("Boids")]
    public PlayerBoids boids;

    public float getHit_Distance = 1f;
    public float getHit_Duration = 1f;

    float movement_InitVolume = 1f;
    public float loopFadeDuration = 0.5f;
    public float loop_TargetVolume = 0.6f;
    public float loop_LerpSpeed = 1.5f;

    /// <summary>
    /// Written by Update's ground probe unless the ground is tagged PreventPlayerSavePos; Fall puts
    /// the player back here.
    /// </summary>
    Vector3 previousGroundedPosition;

    public bool debugCollisions = true;
    public float collisionDistance = 0.5f;
    /// <summary>
    /// Edge probe settings shared by CanMove and OnDrawGizmos; see CanMove for a worked example.
    /// </summary>
    public float edgeDetectionDistance = 0.7f;
    public float edgeStepHeight_Up = 0.5f;
    public float edgeStepHeight_Down = 0.5f;
    public float edgeHeightDecal = 5f;
    public float edgeFallHeight = 5f;

    [Space]
    [Header ("Get Hit")]
    public Transform lastSpawnPoint;

    [Space]
    [Header ("Sound")]
    public AudioSource movementAudioSource;
    public AudioSource movementLoopSource;
    public AudioSource fxAudioSource;
    public AudioSource tapSource;
    public AudioClip[] gem_clips;
    public AudioClip[] movementClips;
    public AudioClip getHit_Clip;
    public AudioClip appear_Clip;
    public AudioClip respawn_Clip;
    public AudioClip touchClip;


    float timer;

    public bool reachedDestination;
    /// <summary>
    /// Set once a tap has played its sound and cleared by Update when a touch ends, so one touch
    /// gives at most one tap sound whatever number of MoveTo calls it makes.
    /// </summary>
    bool playedSound;

    public LayerMask collisionMaskLayer;

    public OnRespawn onRespawn;

    public override void Awake () {
        Instance = this;
        base.Awake ();
    }

    public override void Start () {
        base.Start ();

        _agent = GetComponent<NavMeshAgent> ();

        _particleSystem = GetComponent<ParticleSystem> ();

        _animator = GetComponentInChildren<Animator> ();

        targetDestination = GetTransform.position;
    }

    /// <summary>
    /// Retargets the player onto its own position, which halts it in Update, and tints the waypoint
    /// red.
    /// </summary>
    public void Stop () {
        WayPoint.Instance.spriteRenderer.color = Color.red;
        // No tap happened, so MoveTo plays no sound.
        bool played = playedSound;
        playedSound = true;
        MoveTo (GetTransform.position);
        playedSound = played;
    }

    public override void Update () {
        base.Update ();

        if (TouchManager.GetExitTouch ()) {
            playedSound = false;
        }

        if (Vector3.Distance (GetTransform.position, targetDestination) < distanceToStopAtWaypoint) {
            if(!reachedDestination) {
                // The flag limits the waypoint Hide call to once per arrival; MoveTo clears it.
                reachedDestination = true;

                WayPoint.Instance.Hide ();
            }

            // Lerp by loop_LerpSpeed * deltaTime closes a fixed share of the gap each frame: 1.5
            // at 60 fps moves the volume 2.5% of the remaining way.
            movementLoopSource.volume = Mathf.Lerp (movementLoopSource.volume, 0, loop_LerpSpeed * Time.deltaTime);
        } else {
            movementLoopSource.volume = Mathf.Lerp (movementLoopSource.volume, loop_TargetVolume, loop_LerpSpeed * Time.deltaTime);
            
            // When blocked, Stop sets the target to the current position, so the direction below
            // normalizes to zero and Translate moves nothing.
            if (!CanMove ()) {
                Stop ();
            }
            else {
                WayPoint.Instance.spriteRenderer.color = Color.white;
            }

            Vector3 direction = (targetDestination - GetTransform.position).normalized;

            WayPoint.Instance.Show ();

            // falling comes from Fallable; no horizontal movement happens mid-fall.
            if (falling == false) {
                GetTransform.Translate (direction * maxSpeed * Time.deltaTime, Space.World);
            }
        }


        RaycastHit _hitFall;

        // The ray starts fallCollisionBuffer above the feet and reaches fallCollisionDistance
        // below them; on a hit the player is placed on the hit point.
        if (Physics.Raycast (GetTransform.position + Vector3.up * fallCollisionBuffer, Vector3.down, out _hitFall, fallCollisionBuffer + fallCollisionDistance, fallLayerMask)) {
            GetTransform.position = Vector3.Lerp (GetTransform.position, _hitFall.point, Time.deltaTime);

            GetTransform.position = _hitFall.point;

            if (_hitFall.collider.tag != "PreventPlayerSavePos") {
                previousGroundedPosition = GetTransform.position;
            }
        }
    }

    /// <summary>
    /// Teleports to the last recorded ground and makes it the target, so Update does not keep
    /// walking toward the old goal.
    /// </summary>
    public override void Fall (RaycastHit hit) {
        base.Fall (hit);

        GetTransform.position = previousGroundedPosition;
        MoveTo (previousGroundedPosition);
    }

    /// <summary>
    /// With defaults the probe starts 0.7 ahead and 5 up and casts 5.5 down, so the move is allowed
    /// only when the ground ahead lies between 0.5 below and 0.5 above the feet.
    /// </summary>
    public bool CanMove () {
        Vector3 desiredDirection = (targetDestination - GetTransform.position).normalized;
        // Flattened so the wall ray stays horizontal even when the target is higher or lower.
        desiredDirection.y = 0;

        if (Physics.Raycast (meshTransform.position, desiredDirection, collisionDistance, collisionMaskLayer)) {
            if (debugCollisions) {
                Debug.Log ("BLOCKED : Wall");
            }

            return false;
        }

        RaycastHit _hitEdge;
        Vector3 raycastOrigin = GetTransform.position + desiredDirection * edgeDetectionDistance + Vector3.up * edgeHeightDecal;

        // No hit means a drop deeper than edgeStepHeight_Down or no ground at all, which also
        // blocks.
        if (Physics.Raycast (raycastOrigin, Vector3.down, out _hitEdge, edgeHeightDecal + edgeStepHeight_Down, fallLayerMask)) {
            if (_hitEdge.point.y > GetTransform.position.y + edgeStepHeight_Up) {
                if (debugCollisions) {
                    Debug.Log ("BLOCKED : Step too LOW, stopping (step : " + (_hitEdge.point.y - GetTransform.position.y) + ")");
                }

                return false;
            }
            else {
                // hauteur ok
                return true;
            }
        } else {
            return false;
        }
    }

    /// <summary>
    /// Moves the boids along and retargets onto p so the player does not walk back; if movement is
    /// disabled MoveTo returns early and the old target stays.
    /// </summary>
    public void Warp (Vector3 p) {
        GetTransform.position = p;
        boids.SetPosition (p);
        MoveTo (p);
    }

    public void DisableMovement () {
        // Stop must run before the flag clears, since MoveTo, which Stop uses, does nothing once
        // movement is disabled.
        Stop ();
        enableMovement = false;
    }

    public void EnableMovement () {
        enableMovement = true;
    }

    public void MoveTo (Vector3 p) {
        if (!enableMovement) return;

        WayPoint.Instance.SetPos (p);

        targetDestination = p;

        if(!playedSound) {
            tapSource.clip = touchClip;
            tapSource.Play();

            // CancelInvoke keeps a single pending movement sound, which starts 0.1 s after the tap
            // sound.
            CancelInvoke("PlayMovementSound");
            Invoke("PlayMovementSound", 0.1f);

            playedSound = true;
        }

        reachedDestination = false;
    }

    void PlayMovementSound () {
        // Integer Random.Range excludes the upper bound, so any index from 0 to Length - 1 can be
        // chosen.
        movementAudioSource.clip = movementClips[Random.Range (0, movementClips.Length)];
        movementAudioSource.Play ();
    }

    void OnTriggerEnter (Collider other) {
        if (other.tag == "Kill") {
            GetHit (other.transform.position, other.transform.position - GetTransform.position);
        }
    }

    /// <summary>
    /// Both arguments are ignored; every hit leads straight to a respawn.
    /// </summary>
    public void GetHit (Vector3 hitOrigin, Vector3 hitDirection) {
        Respawn ();
    }

    public void Respawn () {
        StartCoroutine (RespawnCoroutine ());
    }

    /// <summary>
    /// Knockback: with hitOrigin (0,0,0), player at (2,0,0) and getHit_Distance 1, the destination
    /// is (3,0,0) at the player's height, unless the ray against loseGemsLayerMask hits within 2
    /// units, which moves the destination back from the hit point along the push direction.
    /// </summary>
    IEnumerator GetHit_Coroutine (Vector3 hitOrigin, Vector3 hitDirection) {
        TouchManager.Instance.Lock ();

        boids.Wave (1.5f, getHit_Duration);
        boids.Paint(Color.yellow);
        boids.ResetTrail();

        Stop ();
        

        CameraBehavior.Instance.ResetParams();

        yield return new WaitForSeconds (getHit_Duration);

        Vector3 direction = GetTransform.position - hitOrigin;

        Vector3 _destination = GetTransform.position + direction.normalized * getHit_Distance;
        _destination.y = GetTransform.position.y;

        RaycastHit _hit;

        if (Physics.Raycast (Instance.GetTransform.position, direction.normalized, out _hit, getHit_Distance + 1f, GemManager.Instance.loseGemsLayerMask)) {
            Debug.Log("Le joueur a touché quelque chose quand il a été repoussé !");

            _destination = _hit.point - direction * 1f;
        }

        MoveTo (_destination);

        PlaySound (getHit_Clip, 1f);

        yield return new WaitForSeconds (getHit_Duration);
        
        boids.ResetColor();
        boids.ResetTrail();

        TouchManager.Instance.Unlock ();
    }


    /// <summary>
    /// Timeline: fade and lock, wait getHit_Duration, hide, wait boids.fadeDuration, wait 1 s, warp
    /// to spawn, wait 1.5 s, then unlock and show again.
    /// </summary>
    IEnumerator RespawnCoroutine () {

        Cutscene.Instance.FadeIn();

        TouchManager.Instance.Lock ();

        Stop ();
        boids.ResetTrail();

        boids.Paint(Color.yellow);
        boids.Wave (1.5f, 1f);

        // Gravity stays off while the player is hidden and warped, and comes back only after touch
        // is unlocked.
        DisableGravity();

        yield return new WaitForSeconds (getHit_Duration);
        
        Hide ();

        PlaySound (respawn_Clip, 0.4f);

        yield return new WaitForSeconds (boids.fadeDuration);

        boids.SetDistance(100f);

        yield return new WaitForSeconds (1f);

        

        CameraBehavior.Instance.ResetParams();

        Warp (lastSpawnPoint.position);
        boids.RandomizeValues ();
        boids.ResetColor ();
        
        yield return new WaitForSeconds (1.5f);
        
        PlaySound (appear_Clip, 1f);

        TouchManager.Instance.Unlock ();

        EnableGravity();

        Cutscene.Instance.FadeOut();

        // Listeners run after the fade-out starts and before the player and gems are shown again.
        if (onRespawn != null) {
            onRespawn ();
        }

        Show ();
    }

    /// <summary>
    /// Sums the corner-to-corner lengths of the navmesh path: corners (0,0,0), (3,0,0), (3,0,4)
    /// give 3 + 4 = 7.
    /// </summary>
    float GetDistanceToDestination (Vector3 p) {
        NavMeshPath path = new NavMeshPath ();
        float distance = 0f;

        NavMesh.CalculatePath (transform.position, p, NavMesh.AllAreas, path);

        // Fewer than two corners means no path was found or there is nothing to walk, so the
        // result is 0.
        if (path.corners.Length <= 1) {
            return 0f;
        } else {
            for (int i = 1; i < path.corners.Length; i++) {
                distance += Vector3.Distance (path.corners[i - 1], path.corners[i]);
            }

            return distance;
        }
    }

    /// <summary>
    /// All effects share one source, so a new call replaces any clip still playing.
    /// </summary>
    public void PlaySound (AudioClip clip, float volume) {
        fxAudioSource.volume = volume;
        fxAudioSource.clip = clip;
        fxAudioSource.Play ();
    }

    public Vector3 TargetDestination {
        get {
            return targetDestination;
        }
    }

    public NavMeshAgent NavMeshAgent {
        get {
            return _agent;
        }
    }

    /// <summary>
    /// Repeats CanMove's two raycasts in the editor: red marks the probe that would block, green
    /// one that passes.
    /// </summary>
    public override void OnDrawGizmos () {
        base.OnDrawGizmos ();

        Gizmos.color = Color.blue;
        Gizmos.DrawSphere (meshTransform.position, .25f);

        if (debugCollisions) {
            RaycastHit _hit;

            Vector3 desiredDirection = (targetDestination - transform.position).normalized;
            desiredDirection.y = 0;

            if (Physics.Raycast (meshTransform.position, desiredDirection, collisionDistance, collisionMaskLayer)) {
                Gizmos.color = Color.red;
                Gizmos.DrawLine (meshTransform.position, meshTransform.position + desiredDirection * collisionDistance);
            } else {
                Gizmos.color = Color.green;
                Gizmos.DrawLine (meshTransform.position, meshTransform.position + desiredDirection * collisionDistance);
            }

            Vector3 raycastOrigin = transform.position + desiredDirection * edgeDetectionDistance + Vector3.up * edgeHeightDecal;

            if (Physics.Raycast (raycastOrigin, Vector3.down, out _hit, edgeHeightDecal + edgeStepHeight_Down, fallLayerMask)) {
                if (_hit.point.y > transform.position.y + edgeStepHeight_Up) {
                    Gizmos.color = Color.red;
                    Gizmos.DrawLine (raycastOrigin, _hit.point);
                    Gizmos.DrawWireSphere (_hit.point, 0.2f);
                } else {
                    Gizmos.color = Color.green;
                    Gizmos.DrawLine (raycastOrigin, _hit.point);
                    Gizmos.DrawWireSphere (_hit.point, 0.2f);
                }
            } else {
                Gizmos.color = Color.red;
                Gizmos.DrawLine (raycastOrigin, raycastOrigin + Vector3.down * (edgeHeightDecal + edgeStepHeight_Down));
                Gizmos.DrawWireSphere (raycastOrigin, 0.2f);
            }
        }
    }

    public void PlayGem()
    {
        AudioClip clip = gem_clips[Random.Range(0, gem_clips.Length)];

        PlaySound(clip, 1);
    }


    /// <summary>
    /// Hides the player's boids and each gem's boid.
    /// </summary>
    public void Hide () {
        Instance.boids.Hide ();

        foreach (Gem g in GemManager.Instance.gems) {
            g.gemBoid.Hide();
        }
    }

    /// <summary>
    /// Shows the player's boids and calls Show on each gem itself.
    /// </summary>
    public void Show () {
        Instance.boids.Show ();

        foreach (Gem g in GemManager.Instance.gems) {
            g.Show();
        }
    }

    
    /// <summary>
    /// The position at destruction is written through SaveManager.
    /// </summary>
    private void OnDestroy() {
        SaveManager.SetPlayerPosition(GetTransform.position);
    }
}
