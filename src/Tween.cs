using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Small scale punch used on buttons and objects when they are used.
/// </summary>
public static class Tween
{
    public const float bounceDuration = 0.3f;

    // Scale each bouncing transform returns to, and when its bounce ends, so a bounce started
    // during another one does not take the punched scale as its rest scale.
    static Dictionary<Transform, KeyValuePair<Vector3, float>> bounces = new Dictionary<Transform, KeyValuePair<Vector3, float>>();

    public static void Bounce(Transform t)
    {
        Bounce(t, 1.2f);
    }

    public static void Bounce(Transform t, float scale)
    {
        Vector3 rest = t.localScale;
        if (bounces.TryGetValue(t, out var running) && running.Value > Time.time)
        {
            rest = running.Key;
        }
        bounces[t] = new KeyValuePair<Vector3, float>(rest, Time.time + bounceDuration);

        // Only the scale moves, so moves and rotations on the transform go on.
        t.localScale = rest * scale;
        t.DOScale(rest, bounceDuration).SetEase(Ease.OutBounce);
    }
}
