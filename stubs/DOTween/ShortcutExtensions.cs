// Replacement for DOTween (written for this project): the DO... shortcuts the game calls and DOKill.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// DOTween's DOKill also takes an optional complete flag; this stub has no such parameter
        /// and only returns what Tweener.Kill gives.
        /// </summary>
        public static int DOKill(this Component target) { return Tweener.Kill(target); }

        // Transform
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.To(target, () => target.position, v => target.position = v, endValue, duration, Vector3.Lerp);
        }
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Tweener.To(target, () => target.localPosition.y,
                y => { var p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, Mathf.Lerp);
        }
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.To(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.Lerp);
        }
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }
        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Tweener.To(target, () => target.localScale.y,
                y => { var s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration, Mathf.Lerp);
        }
        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return Tweener.To(target, () => target.rotation, q => target.rotation = q, endValue, duration, Quaternion.Slerp);
        }
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            // DOTween's DORotate also takes an optional RotateMode; this stub has none and always
            // tweens through the quaternion of endValue.
            return target.DORotateQuaternion(Quaternion.Euler(endValue), duration);
        }
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.To(target, () => target.localRotation, q => target.localRotation = q,
                Quaternion.Euler(endValue), duration, Quaternion.Slerp);
        }

        // Colours, alphas and values
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Tweener.To(target, () => target.alpha, a => target.alpha = a, endValue, duration, Mathf.Lerp);
        }
        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return Tweener.To(target, () => target.color, c => target.color = c, endValue, duration, Color.Lerp);
        }
        public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
        {
            return Tweener.To(target, () => target.GetColor(property), c => target.SetColor(property, c), endValue, duration, Color.Lerp);
        }
        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return FadeColor(target, () => target.color, c => target.color = c, endValue, duration);
        }
        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            return Tweener.To(target, () => target.GetFloat(property), f => target.SetFloat(property, f), endValue, duration, Mathf.Lerp);
        }
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return Tweener.To(target, () => target.color, c => target.color = c, endValue, duration, Color.Lerp);
        }
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return FadeColor(target, () => target.color, c => target.color = c, endValue, duration);
        }
        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return Tweener.To(target, () => target.color, c => target.color = c, endValue, duration, Color.Lerp);
        }
        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return FadeColor(target, () => target.color, c => target.color = c, endValue, duration);
        }
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return Tweener.To(target, () => target.volume, v => target.volume = v, endValue, duration, Mathf.Lerp);
        }
        public static Tweener DOTime(this TrailRenderer target, float endValue, float duration)
        {
            return Tweener.To(target, () => target.time, v => target.time = v, endValue, duration, Mathf.Lerp);
        }

        // Tweens the alpha of a colour, leaving its other channels as they are.
        static Tweener FadeColor(Object target, System.Func<Color> get, System.Action<Color> set, float endValue, float duration)
        {
            return Tweener.To(target, () => get().a, a => { var c = get(); c.a = a; set(c); }, endValue, duration, Mathf.Lerp);
        }
    }
}
