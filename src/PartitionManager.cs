using UnityEngine;

/// <summary>
/// Shows one part of the score at a time; PartAppearTrigger picks which.
/// </summary>
public class PartitionManager : MonoBehaviour
{
    public static PartitionManager Instance;

    public GameObject[] partitions;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// An index outside the array hides every part.
    /// </summary>
    public void SetPartitionIndex(int index)
    {
        for (int i = 0; i < partitions.Length; i++)
        {
            partitions[i].SetActive(i == index);
        }
    }
}
