using DG.Tweening;
using UnityEngine;

/// <summary>
/// Full-screen cover: FadeIn covers the screen and FadeOut uncovers it over duration. A scene
/// opens covered and fades out at start.
/// </summary>
public class Transition : MonoBehaviour
{
    public static Transition Instance;
    public float duration = 0.5f;
    protected CanvasGroup canvasGroup;

    public virtual void Awake()
    {
        Instance = this;
        canvasGroup = GetComponent<CanvasGroup>();
    }

    public virtual void Start()
    {
        canvasGroup.alpha = 1;
        FadeOut();
    }

    public void FadeIn()
    {
        Fade(1);
    }

    public void FadeOut()
    {
        Fade(0);
    }

    void Fade(float alpha)
    {
        // The cover blocks clicks while it is shown.
        canvasGroup.DOKill();
        canvasGroup.blocksRaycasts = alpha > 0;
        canvasGroup.DOFade(alpha, duration);
    }
}
