/*
 * Draws lines from a blocker position to its next and previous neighbours, and hides each line
 * whose neighbour is unset. lineRenderer1 always points to the next blocker and lineRenderer2 to
 * the previous one.
 */
using UnityEngine;

public class BlockerFeedback : MonoBehaviour
{
    private Transform _transform;

    
    public Transform prevBlocker;
    public Transform nextBlocker;

    public LineRenderer lineRenderer1;
    public LineRenderer lineRenderer2;

    void Start()
    {
        _transform = transform;
    }

    public void UpdateLines(Vector3 blockerPos)
    {
        // Each call rewrites both ends, so the lines follow moving blockers only when this is
        // called again.
        if(nextBlocker != null)
        {
            lineRenderer1.enabled = true;
            lineRenderer1.SetPosition(0, blockerPos);
            lineRenderer1.SetPosition(1, nextBlocker.position);
        }
        else
        {
            lineRenderer1.enabled = false;
        }

        if(prevBlocker != null)
        {
            lineRenderer2.enabled = true;
            lineRenderer2.SetPosition(0, blockerPos);
            lineRenderer2.SetPosition(1, prevBlocker.position);
        }
        else
        {
            lineRenderer2.enabled = false;
        }
    }
}
