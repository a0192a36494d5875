/*
 * Runs a wind fan that carries the player along a fixed path of waypoints. A trigger calls
 * PlayerEnter, which locks touch input, disables the player and starts warping. Update then moves
 * the player toward each waypoint in turn and calls Exit after the last one, which restores
 * control and position saving. Activate switches the fan off by hiding the push collider, stopping
 * particles, sound and animation, and tweening its renderers to grey.
 */
using UnityEngine;
using DG.Tweening;
public class Fan : Activable
{
    public AudioSource Fx_AudioSource;
    [Header("La vitesse de poussée")]
    public float windSpeed = 2f;
    public float detectionDistance = 0.5f;
    public float warpSpeed = 5;
    public Transform pathParent;
    Vector3[] _path;
    int pathIndex;
    bool warping;

    [Header("Collider that will push the player")]
    public Transform colliderTransform;
    float initScale;

    float _timer;
    bool blocked;
    bool playerInside;
    public ParticleSystem _particleSystem;

    private Animator _animator;
    public AudioSource loopAudioSource;

    public override void Start()
    {
        base.Start();
        _animator = GetComponent<Animator>();

        initScale = colliderTransform.localScale.z;
        UpdateParticleSystem();

        // GetComponentsInChildren returns pathParent itself first, so the path skips index 0 and
        // holds one point per descendant in hierarchy order.
        Transform[] children = pathParent.GetComponentsInChildren<Transform>();
        _path = new Vector3[children.Length - 1];
        for (int i = 0; i < _path.Length; i++)
        {
            _path[i] = children[i + 1].position;
        }
    }

    public void PlayerEnter()
    {
        Fx_AudioSource.Play();
        TouchManager.Instance.Lock();
        playerInside = true;
        Enter();
    }
    public void PlayerExit()
    {
        // Touch input is unlocked one second after leaving the trigger, through PlayerExitDelay.
        Invoke("PlayerExitDelay", 1);
        playerInside = false;
    }

    void PlayerExitDelay()
    {
        TouchManager.Instance.Unlock();

    }

    public override void Activate()
    {
        base.Activate();
        colliderTransform.gameObject.SetActive(false);
        _particleSystem.Stop();
        _animator.enabled = false;

        loopAudioSource.Stop();

        foreach (var item in GetComponentsInChildren<Renderer>())
        {
            item.material.DOColor(Color.gray, 1);
        }


    }

    void Enter()
    {
        warping = true;
        SaveManager.DisableSavePlayerPos();
        Player.Instance.Stop();
        TouchManager.Instance.Lock();
        pathIndex = 0;
        Player.Instance.enabled = false;
    }
    void Exit()
    {


        Player.Instance.enabled = true;
        warping = false;
        SaveManager.EnableSavePlayerPos();
        // The player is handed to MoveTo at the final waypoint so that normal movement resumes
        // where the warp ended.
        Vector3 lastPos = _path[_path.Length - 1];
        Player.Instance.MoveTo(lastPos);
        TouchManager.Instance.Unlock();
    }


    public override void Update()
    {
        base.Update();
        
        if (warping == true)
        {
            Player.Instance.GetTransform.position = Vector3.MoveTowards(Player.Instance.GetTransform.position, _path[pathIndex], warpSpeed * Time.deltaTime);
            // Within 0.5 units the next waypoint becomes the target; when pathIndex equals the
            // path length the warp ends before any out-of-range read.
            if (Vector3.Distance(Player.Instance.GetTransform.position, _path[pathIndex]) < 0.5f)
            {
                pathIndex++;
                if (pathIndex == _path.Length)
                {
                    Exit();
                }
            }
        }
    }

    void UpdateParticleSystem()
    {
        ParticleSystem.MainModule mainModule = _particleSystem.main;
        // Particle start speed follows the push collider's depth scale, so a deeper wind zone
        // throws particles faster.
        mainModule.startSpeed = colliderTransform.localScale.z;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Transform[] children = pathParent.GetComponentsInChildren<Transform>();
        Gizmos.DrawWireSphere(children[1].position, 1);
        Gizmos.DrawWireSphere(children[children.Length - 1].position, 1);
        for (int i = 1; i < children.Length - 1; i++)
        {
            Gizmos.DrawLine(children[i].position, children[i + 1].position);
        }


    }
}
