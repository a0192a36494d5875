/*
 * A note shape that takes its correct color the first time it is activated and reports to
 * colorActivable, which counts colored shapes. Start paints signRenderer in the correct color as a
 * hint and sets the main renderer to neutral. It also subscribes to onOpenLastDoor, whose handler
 * shrinks the shape and deactivates it a second later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class NoteShape : Activable
{
    public ColorManager.ColorType currentColorType;
    public ColorManager.ColorType correctColorType;
    public AudioClip[] clips;
    public ColorActivable colorActivable;

    public Renderer signRenderer;

    bool hasBeenColored = false;

    public override void Start()
    {
        base.Start();

        signRenderer.material.color = ColorManager.Instance.GetColor(correctColorType);
        signRenderer.material.SetColor("_EmissionColor", ColorManager.Instance.GetColor(correctColorType));

        ColorManager.Instance.onOpenLastDoor += HandleOnOpenLastDoor;
        UpdateVisual(ColorManager.ColorType.Neutral);
    }

    void HandleOnOpenLastDoor()
    {
        // Unsubscribing first makes the handler run only once.
        ColorManager.Instance.onOpenLastDoor -= HandleOnOpenLastDoor;

        Invoke("HandleOnOpenLastDoorDelay", 1f);
        // The 0.9 second shrink finishes just before the deactivation at 1 second.
        GetTransform.DOScale(0, 0.9f).SetEase(Ease.InBounce);
    }

    void HandleOnOpenLastDoorDelay()
    {
        gameObject.SetActive(false);
    }

    void UpdateVisual(ColorManager.ColorType c)
    {
        // Base color and emission are set to the same color, so the shape glows in it.
        targetRenderer.material.color = ColorManager.Instance.GetColor(c);
        targetRenderer.material.SetColor("_EmissionColor", ColorManager.Instance.GetColor(c));
    }

    public override void Activate()
    {
        base.Activate();

        // base.Activate runs before this check. hasBeenColored is never reset, even by Absorb, so
        // each shape adds to noteShapeCount at most once.
        if (hasBeenColored)
            return;

        hasBeenColored = true;

        currentColorType = correctColorType;
        UpdateVisual(correctColorType);

        colorActivable.noteShapeCount++;
        colorActivable.CheckNoteShape();
    }

    public override void AddGem(Gem gem)
    {
        base.AddGem(gem);
    }

    public override void Absorb()
    {
        base.Absorb();

        // Only the color type field goes back to Neutral; the renderer keeps the correct color.
        currentColorType = ColorManager.ColorType.Neutral;
    }

    /// <summary>
    /// Left empty so that this shape shows no gem display.
    /// </summary>
    public override void ShowGemDisplay()
    {
    }

    public override void OnDrawGizmos()
    {
        base.OnDrawGizmos();
    }
}
