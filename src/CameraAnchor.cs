/*
 * Unity component that holds a reference to a CameraAngleTrigger, with no behaviour of its own.
 */
using UnityEngine;

public class CameraAnchor : MonoBehaviour 
{
    /// <summary>
    /// Public, so Unity serializes it and lets it be assigned in the Inspector.
    /// </summary>
    public CameraAngleTrigger cameraAngleTrigger;

    
}
