/*
 * Keeps the platform unmaterialized (_Materialize 0) until Activate enables its collider, moves it
 * to layer 9 and starts easing _Materialize toward 1 each frame.
 */
using UnityEngine;

public class BonusPlatform : Activable
{
    public float speed = 2;
    bool lerping;

    float materialize;

    public override void Start()
    {
        base.Start();
        targetRenderer.material.SetFloat("_Materialize", 0);
    }

    public override void Update()
    {
        base.Update();

        if (lerping)
        {
            // Each frame closes speed * deltaTime of the remaining gap, e.g. 2 * 0.02 = 4%;
            // reaching 1 pins the value and stops the easing.
            materialize = Mathf.Lerp(materialize, 1, speed * Time.deltaTime);
            targetRenderer.material.SetFloat("_Materialize", materialize);

            if (materialize >= 1)
            {
                targetRenderer.material.SetFloat("_Materialize", 1);
                lerping = false;
            }
        }
    }

    public override void Activate()
    {
        base.Activate();

        lerping = true;
        gameObject.layer = 9;
        boxCollider.enabled = true;
    }
}
