/*
 * An obstacle that, when activated, plays a destroy animation or fades out, plays its clip,
 * reveals objectsToActivate and deactivates itself two seconds later.
 */
using DG.Tweening;
using UnityEngine;

public class Obstacle : Activable
{
    public string animTrigger = "Destroy";
    public AudioClip clip;

    public GameObject[] objectsToActivate;

    /// <summary>
    /// Hiding these in Awake, before any Start, means they appear only when the obstacle is
    /// activated.
    /// </summary>
    private void Awake()
    {
        for (int i = 0; i < objectsToActivate.Length; i++)
        {
            objectsToActivate[i].SetActive(false);
        }
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();
    }
    public override void Activate()
    {
        base.Activate();

        // The 2 second delay gives the animation or fade and the sound time to play before the
        // object is turned off.
        Invoke("ActivateDelay", 2f);

        // If an Animator exists on this object or a child, the animTrigger is fired. Otherwise the
        // first renderer's material fades out over 1 second.
        Animator anim = GetComponentInChildren<Animator>();

        if (anim != null)
        {
            anim.SetTrigger(animTrigger);
        }
        else
        {
            GetComponentInChildren<Renderer>().material.DOFade(0, 1);
        }

        Invoke("PlaySound", 0.1f);

        for (int i = 0; i < objectsToActivate.Length; i++)
        {
            objectsToActivate[i].SetActive(true);
        }
    }

    void PlaySound()
    {
        // The clip plays both through SoundManager and through this object's own audio source.
        SoundManager.Instance.PlaySound(clip);
        _audioSource.clip = clip;
        _audioSource.Play();
    }

    void ActivateDelay()
    {
        gameObject.SetActive(false);
    }

    public override void Bounce(float f)
    {
        base.Bounce(f);
    }
}
