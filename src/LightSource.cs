/*
 * Moves the light toward the player, and when stayOnWave is set, each player shock wave toggles it
 * between following the player and staying where it is. Leaving the player re-centers its boids on
 * themselves and asks the current light puzzle zone to show its shadow. Returning re-centers the
 * boids on the player's boids and hides that shadow.
 */
using UnityEngine;

public class LightSource : MonoBehaviour
{
    public static LightSource Instance;
    public float shockDuration = 4.0f;
    private Transform _transform;
    private Transform target;
    public TrailBoids boids;
    public float speed = 1.5f;
    public bool stayOnWave = true;
    public AudioClip clip_Stay;
    public AudioClip clip_ComeBack;

    private bool onPlayer;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        _transform = GetComponent<Transform>();
        SetOnPlayer();
        Player.Instance.boids.onShockWave_Start += HandleOnShockWave;
        _transform.position = Player.Instance.transform.position;
        Invoke("StartDelay", .1f);
    }

    void StartDelay()
    {
        boids.SetPosition(transform.position);
    }
    // Update is called once per frame
    void Update()
    {
        if (onPlayer)
        {
            // Lerping by speed * deltaTime closes a fixed share of the gap each frame: at speed
            // 1.5 and 60 fps, that is 2.5% of the remaining distance.
            _transform.position = Vector3.Lerp(_transform.position, target.position, speed * Time.deltaTime);
        }
    }

    void HandleOnShockWave()
    {
        if (!stayOnWave) { return; }
        if (!onPlayer)
        {
            SetOnPlayer();
        }
        else
        {
            SetOffPlayer();
        }
    }

    public void SetOnPlayer()
    {
        // The guard keeps the sound and shadow change from repeating; Start relies on onPlayer
        // beginning false so that its first call goes through.
        if (onPlayer) { return; }
        target = Player.Instance.transform;
        boids.rotationCenter = Player.Instance.boids.rotationCenter;
        onPlayer = true;

        SoundManager.Instance.PlaySound(clip_ComeBack);

        if (LightPuzzleTrigger.currentLightPuzzleTrigger != null)
        {
            LightMesh_ShockWave.Instance.HideShadow();
        }
    }

    public void SetOffPlayer()
    {
        if (!onPlayer) { return; }
        boids.rotationCenter = boids.center;
        SoundManager.Instance.PlaySound(clip_Stay);
        target = _transform;
        onPlayer = false;
        if (LightPuzzleTrigger.currentLightPuzzleTrigger != null)
        {
            LightPuzzleTrigger.currentLightPuzzleTrigger.HandleOnShockWave();
        }
    }
}
