using UnityEngine;

/// <summary>
/// In-level cinematic overlay used by camera triggers, the end zone and respawn. Fades like
/// Transition, but the level opens uncovered.
/// </summary>
public class Cutscene : Transition
{
    public static new Cutscene Instance;

    public override void Awake()
    {
        Instance = this;
        canvasGroup = GetComponent<CanvasGroup>();
    }

    public override void Start()
    {
        canvasGroup.alpha = 0;
    }
}
