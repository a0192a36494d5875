/*
 * Runs a mirror puzzle. Entering the trigger calls StartMirror, which locks input, teleports the
 * player, resets and enables the mirror walker, and after one second sends the walker to its next
 * waypoint. Fail resets the walker and the player, notifies onWrongStep listeners and reopens the
 * trigger after five seconds. Win makes every step walkable, fades and later hides the mirror, and
 * swaps the finish objects; it uses the steps gathered by StartMirror, so it must run after it.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MirrorGrid : MonoBehaviour
{
    [Header("Les Dalles, dans l'ordre, reste des parametres sur le prefab Step")]
    public List<Step> correctSteps = new List<Step>();
    public bool editorMode;
    public bool followListOrder;
    public int targetTrailPoints = 100;
    public float targetDistanceToCreatePoints = .8f;
    public bool preventDeath;
    public float winDelay = 2.0f;
    public CameraAngleTrigger linkedCamera;

    private Step[] steps;
    [Space]
    [Header("Pas touche")]
    public TrailBoids mirrorBoids;
    public delegate void OnWrongStep();
    public bool won;
    public int currentStepIndex;
    public OnWrongStep onWrongStep;
    public MirrorPlayer mirrorPlayer;
    public float initMinMoveSpeed;
    public Renderer mirror_MeshRenderer;
    public Transform teleportAnchor;
    public GameObject mirrorStepsGroup;
    public GameObject triggerObj;
    public GameObject deactivateOnFinish;
    public GameObject activateOnFinish;

    void Start()
    {
        mirrorPlayer = GetComponentInChildren<MirrorPlayer>();
        // The walker's boids stay off until StartMirror enables them.
        if (mirrorPlayer != null)
        {
            mirrorBoids = mirrorPlayer.boids;
            mirrorBoids.Disable();
        }

        if (mirrorStepsGroup != null)
        {
            // Mirror-side tiles start unwalkable.
            Step[] mirrorSteps = mirrorStepsGroup.GetComponentsInChildren<Step>();
            foreach (var step in mirrorSteps)
            {
                step.walkable = false;
            }
        }
    }

    public void StartMirror()
    {
        steps = GetComponentsInChildren<Step>();
        if (linkedCamera != null)
        {
            linkedCamera.Trigger();
        }
        mirrorPlayer.Reset();
        mirrorPlayer.targetIndex = 0;
        mirrorBoids.Enable();
        // Hiding the trigger keeps the player from restarting the puzzle mid-run.
        triggerObj.SetActive(false);
        TouchManager.Instance.Lock();
        Player.Instance.MoveTo(teleportAnchor.position);
        // Input stays locked for this one-second delay.
        Invoke("StartMirrorDelay", 1.0f);
    }

    void StartMirrorDelay()
    {
        mirrorPlayer.NextWayPoint();
        TouchManager.Instance.Unlock();
    }

    public void Win()
    {
        won = true;
        foreach (var step in steps)
        {
            step.walkable = true;
            step.walkableColliderObject.SetActive(true);
        }

        if (mirror_MeshRenderer != null)
        {
            // Tweens the material's _FadeOut value to 1 over 2 seconds; WinDelay later disables
            // the mirror object.
            mirror_MeshRenderer.material.DOFloat(1, "_FadeOut", 2.0f);
        }

        SoundManager.Instance.PlayUISound(SoundManager.UISoundType.WinPuzzle);
        mirrorBoids.Destroy();
        Invoke("WinDelay", winDelay);
        // Gems are destroyed only when a deactivate-on-finish object is set.
        if(deactivateOnFinish != null)
        {
            Gem[] gems = GetComponentsInChildren<Gem>();
            foreach(var gem in gems)
            {
                gem.Destroy();
            }
        }
    }

    private void WinDelay()
    {
        if (mirror_MeshRenderer != null)
        {
            mirror_MeshRenderer.gameObject.SetActive(false);
        }
        CameraBehavior.Instance.ResetParams();
        if(deactivateOnFinish != null)
        {
            deactivateOnFinish.SetActive(false);
        }
        if(activateOnFinish != null)
        {
            activateOnFinish.SetActive(true);
        }
    }

    public void Fail()
    {
        mirrorPlayer.Reset();
        mirrorBoids.ResetPosition();
        mirrorBoids.ResetTrail();
        // Progress through the steps restarts from the first one.
        currentStepIndex = 0;
        Player.Instance.Respawn();
        if (onWrongStep != null)
        {
            onWrongStep();
        }
        // The trigger comes back after 5 s, letting the player start another attempt.
        Invoke("FailDelay", 5.0f);
    }

    private void FailDelay()
    {
        triggerObj.SetActive(true);
    }

    public void OnDrawGizmos()
    {
        // Draws the expected step order, a sphere per step and a line between each consecutive
        // pair, only when followListOrder is on.
        if (followListOrder)
        {
            foreach (var step in correctSteps)
            {
                Gizmos.DrawWireSphere(step.transform.position, .15f);
            }

            if (correctSteps.Count > 1)
            {
                for (int i = 0; i < correctSteps.Count - 1; i++)
                {
                    Gizmos.DrawLine(correctSteps[i].transform.position, correctSteps[i + 1].transform.position);
                }
            }
        }
    }
}
