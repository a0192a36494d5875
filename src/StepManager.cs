/*
 * A scene-wide singleton that holds the tile colours and randomisation settings read by Step. It
 * passes flip sounds to SoundManager and broadcasts each flipped lineID through onFlipStep.
 * Instance is set in Awake, so Steps can read it in Start.
 */
using UnityEngine;

public class StepManager : MonoBehaviour {

    public static StepManager Instance;

    [Header("Color")]
    public Color initColor = Color.grey;
    public Color optinalColor = Color.cyan;
    public Color correctColor = Color.green;
    public Color wrongColor = Color.red;
    public Color visibleOnStart = Color.cyan;


    [Header("Params graphiques")]
    public Vector3 randomDecal = Vector3.zero;
    public Vector3 rotationAxis = Vector3.zero;

    public Mesh[] meshes;

    public AudioClip[] clips;
    public delegate void OnFlipStep( int stepID);
    public OnFlipStep onFlipStep;

    private void Awake()
    {
        Instance = this;
    }

    public void PlaySound()
    {
        SoundManager.Instance.PlaySound(clips);
    }

    public void FlipStep(int stepID)
    {
        // The null check skips the call when nothing has subscribed.
        if (onFlipStep != null)
            onFlipStep(stepID);
    }

    #region test
    public void SetRandomMeshes()
    {
        // FindObjectsOfTypeAll also returns inactive Steps.
        Step[] steps = Resources.FindObjectsOfTypeAll(typeof(Step)) as Step[];
        Debug.Log("toutes les : " + steps.Length + " ont été changées !");

        foreach(Step step in steps)
        {
            // The integer Random.Range excludes meshes.Length, so any mesh can be picked.
            step.GetComponentInChildren<MeshFilter>().mesh = meshes[Random.Range(0, meshes.Length)];
        }
    }
    #endregion
}
