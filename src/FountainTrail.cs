/*
 * Moves a single trail along the fountain's current path, sends it back to the start after it
 * reaches the end, and clears a target coffee stain when it passes close to it. Update advances
 * the index each time a waypoint is reached. StopTrail, ResetTrail and ResetTrailDelay then run as
 * a timed chain: the trail fades out, teleports to the first point with its renderer off, and
 * restarts.
 */
using DG.Tweening;
using UnityEngine;

public class FountainTrail : MonoBehaviour
{
     public Fountain fountain;

    public float speed = 2;
    bool goingBackwards;
    public int index;

    public TrailRenderer trailRenderer;
    public float distanceToTurn = 0.2f;
    public float timeToReset = 3;
    private bool moving = true;

    float timer;

    public Transform targetCoffeeStain;
    public float distanceToDestroyCoffeeStain = 2;
    float initTime;

    Transform _transform;

    void Start()
    {
        _transform = GetComponent<Transform>();
        _transform.forward = Vector3.up;

        // Saved so ResetTrailDelay can restore the trail length that DOTime shrinks to 0.
        initTime = trailRenderer.time;
    }

    void Update()
    {
        // The stain's sprites fade over half a second and it is destroyed as the fade ends;
        // clearing the reference makes this run only once.
        if(targetCoffeeStain != null && Vector3.Distance(targetCoffeeStain.position, _transform.position) < distanceToDestroyCoffeeStain)
        {
            foreach (var item in targetCoffeeStain.GetComponentsInChildren<SpriteRenderer>())
            {
                item.DOFade(0, 0.5f);
            }
            Destroy(targetCoffeeStain.gameObject, 0.5f);
            targetCoffeeStain = null;
        }
        
        if (moving)
        {
            // A path switched to a shorter one is run on from its last point.
            index = Mathf.Min(index, fountain.currentPath.Length - 1);
            _transform.position = Vector3.MoveTowards(_transform.position, fountain.currentPath[index], speed * Time.deltaTime);
            if (Vector3.Distance(_transform.position, fountain.currentPath[index]) < distanceToTurn)
            {

                if (goingBackwards) //if has to go backwards
                {
                    index--;
                    if (index == 0) //if reaches the beggining
                    {
                        goingBackwards = false;
                    }
                }
                else //if not going backwards
                {
                    index++;
                    // An index equal to the path length means the final waypoint was passed, so
                    // the trail stops instead of reading past the end.
                    if (index == fountain.currentPath.Length) //if reaches end of path
                    {
                        StopTrail();
                    }
                }
            }
        }
    }

    void StopTrail()
    {
        timer = 0;
        moving = false;
        // DOTime shortens the trail lifetime to zero over timeToReset, which shrinks the visible
        // trail before the reset.
        trailRenderer.DOTime(0, timeToReset);
        Invoke("ResetTrail", timeToReset);
        
    }


    void ResetTrail()
    {
        // The renderer stays off during the teleport so no streak is drawn from the end point back
        // to the start.
        trailRenderer.enabled = false;
        _transform.localScale = Vector3.one;
        _transform.position = fountain.currentPath[0];
        index = 0;
        Invoke("ResetTrailDelay", 0.5f);
    }

    void ResetTrailDelay()
    {
        trailRenderer.enabled = true;
        trailRenderer.time = initTime;
        moving = true;
    }
}
