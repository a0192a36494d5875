using UnityEngine;

/// <summary>
/// Holds what every Outline copies: the prefab of the outline mesh and its material.
/// </summary>
public class OutlineManager : MonoBehaviour
{
    public static OutlineManager Instance;

    public GameObject outlinePrefab;
    public Material copyMat;

    private void Awake()
    {
        Instance = this;
    }
}
