using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Swarm that leaves a trail of points behind its center. Swarms that follow it (FollowTrail) walk
/// trailPoints in order, so the list is never empty once Start has run.
/// </summary>
public class TrailBoids : Boids
{
    [Header("Trail")]
    public List<Vector3> trailPoints = new List<Vector3>();
    public int maxTrailPoints = 50;
    public float distanceToCreatePoint = 0.2f;

    [Header("Center")]
    // Duration of the center's tweens (PlayerBoids: return after the shock wave charge).
    public float tweenDuration = 0.3f;
    // Resting local height of the center.
    public float centerInitY;

    public override void Start()
    {
        base.Start();
        InitTrail();
    }

    public override void UpdateBoids()
    {
        base.UpdateBoids();
        UpdateTrail();
    }

    /// <summary>
    /// Adds the center's position once it is farther than distanceToCreatePoint from the last
    /// point. Past maxTrailPoints the oldest point goes and LowerTrail steps the followers' indexes
    /// back, so they keep aiming at the same points.
    /// </summary>
    void UpdateTrail()
    {
        Vector3 p = center.position;

        if (trailPoints.Count == 0 || Vector3.Distance(trailPoints[trailPoints.Count - 1], p) > distanceToCreatePoint)
        {
            trailPoints.Add(p);

            if (trailPoints.Count > maxTrailPoints)
            {
                trailPoints.RemoveAt(0);
                LowerTrail();
            }
        }
    }

    /// <summary>
    /// A warp restarts the trail where the swarm lands, so followers don't walk back to where it
    /// left.
    /// </summary>
    public override void SetPosition(Vector3 p)
    {
        trailPoints.Clear();
        trailPoints.Add(p);
        base.SetPosition(p);
    }

    /// <summary>
    /// Restarts the trail with a single point at the center; ResetTrail sends the followers to it,
    /// since their old indexes may be past the new end.
    /// </summary>
    public void InitTrail()
    {
        trailPoints.Clear();
        trailPoints.Add(center.position);
        ResetTrail();
    }
}
