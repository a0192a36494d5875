/*
 * Reveals a line's material in steps. Each flip-step event carrying this object's lineID raises a
 * target fraction, Update eases the shader's "_Reveal" value toward it, and a player respawn sets
 * everything back to zero.
 */
using UnityEngine;

public class DrawLine : MonoBehaviour
{
    Renderer rend;
    public float lineID;

    public int step_MaxAmount = 20;
    public int step_CurrentAmount = 0;

    public float speed =1;
    private float currentValue = 0;
    private float targetValue = 0;

    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponentInChildren<Renderer>();

        StepManager.Instance.onFlipStep += OnFlipStep;
        Player.Instance.onRespawn += Reset;
        UpdateMat(0);
    }

    private void Reset()
    {
        currentValue = 0;
        targetValue = 0;
        step_CurrentAmount = 0;
        UpdateMat(0);
    }

    // Update is called once per frame
    void Update()
    {
        if (currentValue < targetValue)
        {
            currentValue = Mathf.Lerp(currentValue, targetValue, speed * Time.deltaTime);
            UpdateMat(currentValue);
        }
    }


    private void OnFlipStep(int _lineID)
    {
        if(_lineID == lineID)
        {
            step_CurrentAmount++;
            // With the default maximum of 20, five matching flips give a target of 5 / 20 = 0.25;
            // the cast keeps the integer division from truncating to zero.
            targetValue = (float)step_CurrentAmount / step_MaxAmount;
        }
    }

    private void UpdateMat(float v)
    {
        if (rend.materials.Length > 1) rend.materials[1].SetFloat("_Reveal", v);
        else rend.material.SetFloat("_Reveal", v);
    }
}
