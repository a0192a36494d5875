// Replacement for DOTween (written for this project): the UI module's DOAnchorPos.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return Tweener.To(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, Vector2.Lerp);
        }
    }
}
