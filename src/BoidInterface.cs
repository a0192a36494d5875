/*
 * Debug panel that binds child DebugSlider controls to camera and player-boid settings. Start
 * copies the current values into the sliders. Update pushes the two camera sliders back every
 * frame and toggles the panel with P. Boid settings are applied only when Reset is called, which
 * writes all sixteen boid values and then rebuilds the boids and their trail.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoidInterface : MonoBehaviour
{
    private float[] defaultValues;
    public GameObject group;
    private DebugSlider[] debugSliders;
    /// <summary>
    /// The eighteen values must follow the order of the child sliders, because each one is used as
    /// an array index into them.
    /// </summary>
    public enum TargetParameter
    {
        CameraSpeed, CameraForwardLook,
        Amount, MinRotSpeed, MaxRotSpeed, DistanceToRotate, AmountOfRotationTypes, DistanceWhileMoving,MinRotatingDistance, MaxRotatingDistance, MinMovingSpeed, MaxMovingSpeed, MaxScaleWhileMoving,
        Trail_AimingSpeed, Trail_MaxTrailPoints, Trail_DistanceBetweenPoints,
        Wave_Scale, Wave_Duration

    }
    void Start()
    {
        // Without includeInactive, only active sliders are returned, in hierarchy order. A slider
        // that is inactive at Start shifts every later index.
        debugSliders = GetComponentsInChildren<DebugSlider>();
        defaultValues = new float[debugSliders.Length];

        for (int i = 0; i < defaultValues.Length; i++)
        {
            defaultValues[i] = 0;
        }

        // Player.Instance and CameraBehavior.Instance must already exist when Start runs.
        PlayerBoids b = Player.Instance.boids;

        GetSlider(TargetParameter.CameraSpeed).slider.value = CameraBehavior.Instance.speed;
        GetSlider(TargetParameter.CameraForwardLook).slider.value = CameraBehavior.Instance.rotationDistance;

        GetSlider(TargetParameter.Amount).slider.value = b.amount;
        GetSlider(TargetParameter.MinRotSpeed).slider.value = b.minRotationSpeed;
        GetSlider(TargetParameter.MaxRotSpeed).slider.value = b.maxRotationSpeed;
        GetSlider(TargetParameter.DistanceToRotate).slider.value = b.rotationDistance;
        GetSlider(TargetParameter.AmountOfRotationTypes).slider.value = b.rotationAmounts;
        GetSlider(TargetParameter.DistanceWhileMoving).slider.value = b.regroupToCenterAmount;
        GetSlider(TargetParameter.MinRotatingDistance).slider.value = b.minDistance;
        GetSlider(TargetParameter.MaxRotatingDistance).slider.value = b.maxDistance;
        GetSlider(TargetParameter.MinMovingSpeed).slider.value = b.minMoveSpeed;
        GetSlider(TargetParameter.MaxMovingSpeed).slider.value = b.maxMoveSpeed;
        GetSlider(TargetParameter.MaxScaleWhileMoving).slider.value = b.maxLenght;

        GetSlider(TargetParameter.Trail_AimingSpeed).slider.value = b.targetSpeed;
        GetSlider(TargetParameter.Trail_MaxTrailPoints).slider.value = b.maxTrailPoints;
        GetSlider(TargetParameter.Trail_DistanceBetweenPoints).slider.value = b.distanceToCreatePoint;

        GetSlider(TargetParameter.Wave_Scale).slider.value = b.waveDistance;
        GetSlider(TargetParameter.Wave_Duration).slider.value = b.waveDuration;
    }

    private void Update()
    {
        // Camera values follow their sliders live, unlike the boid values.
        CameraBehavior.Instance.speed = GetAmount(TargetParameter.CameraSpeed);
        CameraBehavior.Instance.rotationDistance = GetAmount(TargetParameter.CameraForwardLook);

        if(Input.GetKeyDown(KeyCode.P))
        {
            group.SetActive(!group.activeSelf);
        }
    }

    /// <summary>
    /// Unity also calls a MonoBehaviour method named Reset in the editor when the component is
    /// added or reset from the Inspector; that call does nothing.
    /// </summary>
    public void Reset()
    {
        if (!Application.isPlaying) { return; }
        PlayerBoids b = Player.Instance.boids;

        // Integer settings truncate the slider value, so 12.7 gives 12.
        b.amount = (int)GetAmount(TargetParameter.Amount);
        b.minRotationSpeed = GetAmount(TargetParameter.MinRotSpeed);
        b.maxRotationSpeed = GetAmount(TargetParameter.MaxRotSpeed);
        b.rotationDistance = GetAmount(TargetParameter.DistanceToRotate);
        b.rotationAmounts = (int)GetAmount(TargetParameter.AmountOfRotationTypes);
        b.regroupToCenterAmount = GetAmount(TargetParameter.DistanceWhileMoving);
        b.minDistance = GetAmount(TargetParameter.MinRotatingDistance);
        b.maxDistance = GetAmount(TargetParameter.MaxRotatingDistance);
        b.minMoveSpeed = GetAmount(TargetParameter.MinMovingSpeed);
        b.maxMoveSpeed = GetAmount(TargetParameter.MaxMovingSpeed);
        b.maxLenght = GetAmount(TargetParameter.MaxScaleWhileMoving);
        b.targetSpeed = GetAmount(TargetParameter.Trail_AimingSpeed);
        b.maxTrailPoints = (int)GetAmount(TargetParameter.Trail_MaxTrailPoints);
        b.distanceToCreatePoint = GetAmount(TargetParameter.Trail_DistanceBetweenPoints);
        b.waveDistance = GetAmount(TargetParameter.Wave_Scale);
        b.waveDuration = GetAmount(TargetParameter.Wave_Duration);

        // Runs after every field is written, so the rebuild sees the new values.
        b.Reset();
        b.InitTrail();
    }

    public void Default()
    {

    }

    public DebugSlider GetSlider(TargetParameter targetParameter)
    {
        // There is no range check, so an enum value without a matching slider throws
        // IndexOutOfRangeException.
        return debugSliders[(int)targetParameter];
    }

    float GetAmount(TargetParameter targetParameter)
    {
        return debugSliders[(int)targetParameter].slider.value;
    }
}
