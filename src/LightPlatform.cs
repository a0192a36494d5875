/*
 * Moves a platform back and forth along the child transforms of pathParent, matching each point's
 * position, rotation and scale. Update alternates two phases on one timer: tweenTime seconds while
 * the DOTween moves run, then timeAtEachPoint seconds of rest before stepping to the next index.
 * The direction reverses at each end, so three points are visited 0, 1, 2, 1, 0, 1 and so on.
 */
using DG.Tweening;
using UnityEngine;

public class LightPlatform : MonoBehaviour
{
    public Transform pathParent;
    private Transform[] path;

    public float timeAtEachPoint = 1f;

    public float tweenTime;

    public int index = 0;

    private float timer = 0f;

    bool tweening = true;
    bool backward = false;
    private void Start()
    {
        // GetComponentsInChildren also returns deeper descendants, so nested transforms become
        // path points too.
        var items = pathParent.GetComponentsInChildren<Transform>();
        // The parent is excluded because it is returned first; a path of one child stays on it.
        path = new Transform[items.Length-1];
        for (int i = 0; i < path.Length; i++)
        {
            path[i] = items[i + 1];
        }

        UpdatePosition();
    }

    private void Update()
    {
        timer += Time.deltaTime;
        if (tweening)
        {
            // Both phases share the timer, which restarts at 0 at each phase change.
            if (timer >= tweenTime)
            {
                tweening = false;
                timer = 0f;
            }
        }
        else
        {
            if (timer >= timeAtEachPoint)
            {
                if (backward)
                {
                    index = Mathf.Max(index - 1, 0);
                    if (index == 0)
                    {
                        backward = false;
                    }
                } else
                {
                    index = Mathf.Min(index + 1, path.Length - 1);
                    if (index == path.Length - 1)
                    {
                        backward = true;
                    }
                }

                UpdatePosition();
                timer = 0f;
            }
        }
    }

    void UpdatePosition()
    {
        tweening = true;
        transform.DOMove(path[index].position, tweenTime);
        transform.DORotateQuaternion(path[index].rotation, tweenTime);
        transform.DOScale(path[index].localScale, tweenTime);
    }

    private void OnDrawGizmos()
    {
        var items = pathParent.GetComponentsInChildren<Transform>();

        Gizmos.color = Color.yellow;
        for (int i = 1; i < items.Length; i++)
        {
            // Lines join consecutive points, and each cube is drawn at its point's local scale.
            if (items.Length > 2 && i < items.Length - 1)
            {
                Gizmos.DrawLine(items[i].position, items[i + 1].position);
            }
            Gizmos.DrawWireCube(items[i].position, items[i].localScale);
        }
    }
}
