using UnityEngine;

/// <summary>
/// Base of the panels: Show and Hide set visible and the CanvasGroup on the object, when there is
/// one. The GameObject itself stays active.
/// </summary>
public class Displayable : MonoBehaviour
{
    public bool visible;

    public virtual void Start()
    {
        // The panel starts as its visible flag says.
        SetGroup(visible);
    }

    public virtual void Show()
    {
        visible = true;
        SetGroup(true);
    }

    public virtual void Hide()
    {
        visible = false;
        SetGroup(false);
    }

    void SetGroup(bool shown)
    {
        CanvasGroup group = GetComponent<CanvasGroup>();
        if (group == null) return;
        group.alpha = shown ? 1 : 0;
        group.interactable = shown;
        group.blocksRaycasts = shown;
    }
}
