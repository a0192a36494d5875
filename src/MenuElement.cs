/*
 * Drives one item of a rotating menu wheel. It forwards clicks to the parent MenuRoll only when it
 * is the wheel's current item, reformats its title, and tweens between a front look (full alpha
 * and scale) and a back look (the alpha and scale fields).
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MenuElement : MonoBehaviour
{
    public Text title_Text;
    public Text subtitle_Text;
    public Image image;
    public Transform layoutGroupTransform;
    public LanguageComponent titleLanguageComponent;
    public CanvasGroup canvasGroup;
    public int index;
    public int overallIndex;
    public float alpha = .3f;
    public float scale = .7f;
    public float tweenDuration = .5f;
    public GameObject lockGroup;

    private void Start()
    {
        // Deferred by 0.01 s through Invoke, so the title text is read as it stands then rather
        // than during Start.
        Invoke("UpdateUI", .01f);
    }

    public void Select()
    {
        MenuRoll menu = GetComponentInParent<MenuRoll>();
        // Clicks on items other than the one at the wheel's index, or clicks during the
        // post-rotation lockout, are ignored.
        if (menu.elementIndex != overallIndex) { return; }
        if (menu.selectionDisabled) { return; }
        Tween.Bounce(transform);
        GetComponentInParent<MenuRoll>().Select();
    }

    public void UpdateUI()
    {
        string title = title_Text.text;
        // Only the first space becomes a line break, so "A B C" becomes "A", a newline, then "B
        // C".
        int spaceIndex = title.IndexOf(' ');
        if (spaceIndex >= 0)
        {
            title = title.Remove(spaceIndex, 1);
            title = title.Insert(spaceIndex, "\n");
            title_Text.text = title;
        }

        // Layouts are rebuilt immediately so that group sizes match the changed text in this
        // frame.
        HorizontalLayoutGroup[] groups = GetComponentsInChildren<HorizontalLayoutGroup>();
        foreach (var group in groups)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(group.GetComponent<RectTransform>());
        }

        VerticalLayoutGroup[] v_groups = GetComponentsInChildren<VerticalLayoutGroup>();
        foreach (var group in v_groups)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(group.GetComponent<RectTransform>());
        }
    }

    public void SetForward()
    {
        // Killing running tweens first keeps an earlier fade or scale from fighting the new one
        // when the wheel moves quickly.
        canvasGroup.DOKill();
        layoutGroupTransform.DOKill();
        canvasGroup.DOFade(1, tweenDuration);
        layoutGroupTransform.DOScale(1, tweenDuration);
    }

    public void SetBackward()
    {
        canvasGroup.DOKill();
        layoutGroupTransform.DOKill();
        canvasGroup.DOFade(alpha, tweenDuration);
        layoutGroupTransform.DOScale(scale, tweenDuration);
    }
}
