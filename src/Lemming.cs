/*
 * Drives one pooled walker. It walks forward, turns a quarter turn at walls, falls through its
 * Fallable base, and fades out on obstacles or goals before returning to its spawner's queue.
 * LemmingManager calls UpdateBehavior each frame for every registered walker; walkers register in
 * OnEnable and unregister in OnDisable. After the fade tween plus 0.1 s, FadeDelay queues the
 * object back in lemmings_ToCreate and deactivates it.
 */
using UnityEngine;
using DG.Tweening;

public class Lemming : Fallable
{
    [Header("Params")]
    public Transform bodyTransform;

    [Header("Distance avant rotation")]
    public float collisionDistance = 1f;

    [Header("Vitesse de déplacement")]
    public float speed = 1f;

    public float tweenDuration = 1f;

    public enum TurnType
    {
        Clockwise,
        CounterClockWise
    }

    public TurnType turnType;

    private AudioSource audioSource;

    Animator animator;

    public LayerMask layerMask;

    [HideInInspector] public LemmingSpawner lemmingSpawner;

    private bool inited = false;

    public float timerBeforeWalk = 1f;

    [HideInInspector] public bool fading = false;

    private new Renderer renderer;


    private float timer = 0f;

    public override void Start()
    {
        // OnEnable calls Start before Unity does. The flag keeps mesh creation and component
        // lookups to a single run per object, even across pool reuse.
        if (inited)
        {
            return;
        }

        inited = true;
        base.Start();

        CreateMesh();

        audioSource = GetComponent<AudioSource>();

        renderer = GetComponentInChildren<Renderer>();

        animator = GetComponentInChildren<Animator>();

        timer = timerBeforeWalk;
    }


    public void UpdateBehavior()
    {
        // While fading, the walker keeps moving but skips falling, turning and the walk delay.
        if (fading)
        {
            timer += Time.deltaTime;
            GetTransform.Translate(bodyTransform.forward * speed * Time.deltaTime, Space.World);
            return;
        }

        base.Update();

        // Turns 90 degrees when something in layerMask lies within collisionDistance ahead;
        // turnType sets the direction.
        if (Physics.Raycast(bodyTransform.position, GetTransform.forward, out _, collisionDistance, layerMask))
        {
            Tween.Bounce(GetTransform);
            audioSource.Play();

            if (turnType == TurnType.Clockwise)
            {
                GetTransform.Rotate(Vector3.up * 90f);
            }
            else
            {
                GetTransform.Rotate(Vector3.up * -90f);
            }
        }

        // Falling sets timer to 0, so after landing, and after Spawn, the walker stays still until
        // timerBeforeWalk seconds have passed.
        if (!falling)
        {
            if (timer > timerBeforeWalk)
            {
                GetTransform.Translate(bodyTransform.forward * speed * Time.deltaTime, Space.World);
            }

            timer += Time.deltaTime;
            animator.SetBool("falling", false);
            return;
        }

        animator.SetBool("falling", true);
        timer = 0f;
    }

    public override void Fall(RaycastHit hit)
    {
        base.Fall(hit);

        GetTransform.Translate(Vector3.down * fallSpeed * Time.deltaTime, Space.World);
    }

    public void Spawn()
    {
        renderer.material = LemmingManager.Instance.initMat;
        fading = false;

        timer = 0f;
    }

    public void Fade()
    {
        if (fading)
        {
            return;
        }

        fading = true;
        renderer.material = LemmingManager.Instance.fadeMat;
        renderer.material.color = Color.red;

        renderer.material.DOFade(0f, tweenDuration);

        // Only one FadeDelay stays pending, scheduled 0.1 s after the tween ends, so the object is
        // fully transparent when it is deactivated.
        CancelInvoke("FadeDelay");
        Invoke("FadeDelay", tweenDuration + 0.1f);
    }

    void FadeDelay()
    {
        lemmingSpawner.lemmings_ToCreate.Add(gameObject);

        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        Start();

        LemmingManager.Instance.AddLemming(this);
    }

    private void OnDisable()
    {
        LemmingManager.Instance.RemoveLemming(this);
    }

    private void CreateMesh()
    {
        GameObject meshGO = Instantiate(LemmingManager.Instance.GetRandomMesh(), bodyTransform);
        meshGO.transform.position = bodyTransform.position;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Obstacle")
        {
            Fade();

            return;
        }
    }

}
