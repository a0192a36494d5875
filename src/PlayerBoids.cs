/*
 * Turns a held double touch into a charged shockwave for the player's boid swarm, and passes
 * trail, position and shockwave calls on to every gem's boid. Holding the double touch leads to
 * ShockWave_Start, which locks touch input and sets updateBoid so that ShockWave_Update runs each
 * frame and lifts the center while charging. Releasing the input calls ShockWave_Exit, which turns
 * the charge time into waveDistance and schedules ShockWave; ShockWaveDelay later clears
 * waveActive and unlocks input, and the two delegates fire at those moments.
 */
using DG.Tweening;
using UnityEngine;

public class PlayerBoids : TrailBoids
{
    [Header("Wave")]
    public bool wave_ConsumesGem = true;

    public float wave_GemPickUpDelay = 1.2f;
    public float waveMaxChargeTime = 2f;
    public float waveChargeSpeed = 2f;
    public float maxWaveDistance = 4f;
    public float wave_RotationSpeed = 10f;

    /// <summary>
    /// Seconds spent charging. It grows only while below waveMaxChargeTime, is reset by
    /// ShockWave_Start and is read by ShockWave_Exit.
    /// </summary>
    private float waveChargeTimer = 0f;

    public float waveDuration = 0.25f;

    public float timeToTriggerWave = 0.2f;
    public float maxDistanceToCenter = 3f;

    public float waveDistance;

    public AudioSource audioSource_Loop;
    public AudioSource audioSource_FX;
    public AudioClip charge_Clip;
    public AudioClip shockWave_Clip;
    public AudioClip holdCharge;

    /// <summary>
    /// Stays true from ShockWave_Start until ShockWaveDelay, which stops another double touch from
    /// starting a wave in the meantime.
    /// </summary>
    public bool waveActive = false;
    private bool updateBoid = false;

    private float doubleTouchTimer = 0f;

    private Color[] colors;
    public bool randomColor = false;

    private Renderer[] renderers;


    public delegate void OnShockWave_Start();
    public OnShockWave_Start onShockWave_Start;

    public delegate void OnShockWave_Exit();
    public OnShockWave_Exit onShockWave_Exit;



    public override void Start()
    {
        if (randomColor)
        {
            // Holds one random color per boid, which Paint uses in place of the color it is
            // passed.
            colors = new Color[amount];
            for (int i = 0; i < colors.Length; i++)
            {
                colors[i] = Random.ColorHSV();
            }
        }
        base.Start();
        // Resting height that ShockWave_Exit tweens the center back to after the charge has lifted
        // it.
        centerInitY = center.localPosition.y;
    }


    public override void UpdateBoids()
    {
        base.UpdateBoids();
        if (TouchManager.GetDoubleTouch() && !waveActive)
        {
            Player.Instance.Stop();
            // The wave starts once the double touch has been held for 0.2 seconds in a row;
            // letting go resets the count below.
            if (doubleTouchTimer >= 0.2f)
            {
                ShockWave_Start();
            }
            doubleTouchTimer += Time.deltaTime;
        }
        else
        {
            doubleTouchTimer = 0f;
        }

        if (updateBoid)
        {
            ShockWave_Update();
        }


    }

    public override void SetPosition(Vector3 p)
    {
        base.SetPosition(p);
        foreach (Gem g in GemManager.Instance.gems)
        {
            g.gemBoid.SetPosition(p);
        }
    }

    public void ShockWave_Start()
    {
        // When gem consumption is on and no gems are held, the charge never begins.
        if (wave_ConsumesGem && GemManager.Instance.gems.Count == 0)
        {
            return;
        }

        audioSource_FX.clip = charge_Clip;
        audioSource_FX.Play();

        audioSource_Loop.clip = holdCharge;
        audioSource_Loop.Play();
        audioSource_Loop.DOFade(1f, 1f);

        waveActive = true;


        TouchManager.Instance.Lock();

        rotationDistance = 10f;
        foreach (Gem g in GemManager.Instance.gems)
        {
            g.gemBoid.rotationDistance = 10f;
        }

        for (int i = 0; i < amount; i++)
        {
            moveSpeeds[i] = Random.Range(0f, maxMoveSpeed);
        }

        // All four arrays are looped over rotationAxis.Length, so rAxis, rotationDirections and
        // rDir must be at least that long.
        for (int i = 0; i < rotationAxis.Length; i++)
        {
            rotationAxis[i] = Vector3.up;
            rAxis[i] = Vector3.up;
            rotationDirections[i] = Vector3.right;
            rDir[i] = Vector3.right;
        }
        waveChargeTimer = 0f;

        Player.Instance.MoveTo(Player.Instance.GetTransform.position);

        updateBoid = true;
    }

    private void ShockWave_Update()
    {
        if (waveChargeTimer < waveMaxChargeTime)
        {
            // The center rises at waveChargeSpeed for about waveMaxChargeTime. The check comes
            // before the increment, so the timer can pass the cap by one frame.
            center.Translate(Vector3.up * waveChargeSpeed * Time.deltaTime);
            waveChargeTimer += Time.deltaTime;
        }

        if (Application.isMobilePlatform)
        {
            if (TouchManager.GetExitTouch())
            {
                ShockWave_Exit();
            }
        }
        else
        {
            if(Input.GetButtonUp("ShockWave"))
            {
                ShockWave_Exit();
            }
        }
    }

    private void ShockWave_Exit()
    {
        updateBoid = false;


        audioSource_FX.clip = shockWave_Clip;
        audioSource_FX.Play();

        audioSource_Loop.DOFade(0f, tweenDuration);

        // Charge time scales linearly to distance. For example, 1 second out of a 2-second maximum
        // with maxWaveDistance 4 gives 2, and a full charge gives about 4.
        waveDistance = (waveChargeTimer * maxWaveDistance / waveMaxChargeTime);
        center.DOLocalMoveY(centerInitY, tweenDuration);

        for (int i = 0; i < amount; i++)
        {
            moveSpeeds[i] = 15f;
        }


        // ShockWave fires once the center has finished tweening back down.
        Invoke("ShockWave", tweenDuration);
    }

    public override void ShockWave()
    {
        audioSource_Loop.Stop();
        RandomizeValues();

        base.ShockWave();
        InitTrail();

        // With waveDuration at 0.25, the wave ends 0.6 seconds later.
        Invoke("ShockWaveDelay", waveDuration * 2f + 0.1f);

        onShockWave_Start?.Invoke();
        foreach (Gem g in GemManager.Instance.gems)
        {
            g.gemBoid.ShockWave();
        }
    }

    private void ShockWaveDelay()
    {
        waveActive = false;
        TouchManager.Instance.Unlock();
        RandomizeValues();

        onShockWave_Exit?.Invoke();
    }

    public override void Paint(Color c)
    {
        // When randomColor is on, c is ignored and each boid fades to its own color, so
        // meshRenderers and spriteRenderers need at least amount entries.
        if (randomColor)
        {
            for (int i = 0; i < amount; i++)
            {
                meshRenderers[i].material.DOColor(colors[i], fadeDuration);
                meshRenderers[i].material.DOColor(colors[i], "_EmissionColor", fadeDuration);
                spriteRenderers[i].DOColor(colors[i], fadeDuration);
            }
        }
        else
        {
            base.Paint(c);

        }
    }

    public override void LowerTrail()
    {
        base.LowerTrail();
        foreach (Gem g in GemManager.Instance.gems)
        {
            g.gemBoid.LowerTrail();
        }
    }

    public override void ResetTrail()
    {
        base.ResetTrail();

        foreach (Gem g in GemManager.Instance.gems)
        {
            g.gemBoid.ResetTrail();
        }
    }
}
