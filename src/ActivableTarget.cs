/*
 * Moves a UI marker so that both anchors sit on the viewport position of a world target, easing
 * from the previous anchors over tweenDuration seconds.
 */
using UnityEngine;

public class ActivableTarget : Displayable
{
    RectTransform rectTransform;
    public Transform currentTarget;

    //tween pos
    public float tweenDuration = 1f;
    float timer = 0;
    Vector2 prevPos_Min;
    Vector2 prevPos_Max;

    public override void Start()
    {
        base.Start();



        rectTransform = GetComponent<RectTransform>();
    }


    void Update()
    {
        if (currentTarget == null)
        {
            return;
        }
        Vector2 pos = CameraBehavior.Instance._camera.WorldToViewportPoint(currentTarget.position);
        // Vector3.Lerp clamps t to 1, so once tweenDuration has passed the marker follows the
        // target exactly.
        float t = timer / tweenDuration;


        rectTransform.anchorMin = Vector3.Lerp(prevPos_Min, pos, t);
        rectTransform.anchorMax = Vector3.Lerp(prevPos_Max, pos, t);


        timer += Time.deltaTime;
    }

    public void UpdatePosition_Lerp()
    {
        timer = 0;
        prevPos_Min = rectTransform.anchorMin;
        prevPos_Max = rectTransform.anchorMax;
    }


    /// <summary>
    /// Setting timer to 1 makes t reach 1 at once with the default tweenDuration of 1, so the
    /// marker snaps to the target.
    /// </summary>
    public void UpdatePosition()
    {
        timer = 1;
        prevPos_Min = rectTransform.anchorMin;
        prevPos_Max = rectTransform.anchorMax;
    }
}
