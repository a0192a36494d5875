// Replacement for DOTween (written for this project): the UI module's DOAnchorPos.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Tweener.To(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration,
                (a, b, t) => snapping ? new Vector2(Mathf.Round(Mathf.Lerp(a.x, b.x, t)), Mathf.Round(Mathf.Lerp(a.y, b.y, t))) : Vector2.Lerp(a, b, t));
        }
    }
}
