/*
 * Moves a reveal area along with the player and, at each shockwave start, switches between
 * following and staying put. Stay leaves the area where it is and grows it to targetScale. Follow
 * shrinks it back to its starting scale and resumes following. Both mark revealSource as growing
 * for timeToScale seconds, after which StopGrowing clears the flag.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerReveal : MonoBehaviour
{
    public float targetScale = 1f;
    public float timeToScale = 0.3f;
    public float speed = 1f;

    private float initScale;
    private float timer;

    private Transform _transform;

    private bool stopped;

    public RevealSource revealSource;
    private Vector3 pos;

    private void Start()
    {
        _transform = GetComponent<Transform>();
        // Only the x scale is stored, and DOScale restores that value on all three axes.
        initScale = _transform.localScale.x;
        Player.Instance.boids.onShockWave_Start += RevealWorld;
        Follow();
    }

    private void Update()
    {
        if (!stopped)
        {
            // Frame-rate dependent easing; Lerp clamps the factor at 1, which lands on the player.
            _transform.position = Vector3.Lerp(_transform.position, Player.Instance.GetTransform.position, speed * Time.deltaTime);
        }
    }

    private void RevealWorld()
    {
        if (stopped)
        {
            Follow();
        }
        else
        {
            Stay();
        }
    }


    private void Stay()
    {
        revealSource.growing = true;
        revealSource.mobile = false;
        stopped = true;

        _transform.DOScale(targetScale, timeToScale);
        // Cancelling first keeps an earlier timer from clearing growing partway through this
        // tween.
        CancelInvoke("StopGrowing");
        Invoke("StopGrowing", timeToScale);
    }

    private void Follow()
    {
        revealSource.growing = true;
        revealSource.mobile = true;
        stopped = false;

        _transform.DOScale(initScale, timeToScale);
        CancelInvoke("StopGrowing");
        Invoke("StopGrowing", timeToScale);
    }

    private void StopGrowing()
    {
        revealSource.growing = false;
    }
}
