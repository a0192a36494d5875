/*
 * An activable painting that, once activated, shows the reward screen and plays its sound.
 */
using UnityEngine;

public class FinalPainting : Activable
{
    public AudioSource audioSource;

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
        DisplayReward.Instance.Display();
        audioSource.Play();
    }
}
