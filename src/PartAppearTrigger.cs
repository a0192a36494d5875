/*
 * When the player enters, tells PartitionManager to switch to partitionIndex, and does so on every
 * entry.
 */
using UnityEngine;

public class PartAppearTrigger : MonoBehaviour
{
    public int partitionIndex;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == Tags.Player)
        {
            PartitionManager.Instance.SetPartitionIndex(partitionIndex);
        }
    }
}
