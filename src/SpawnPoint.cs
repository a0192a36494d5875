using UnityEngine;

/// <summary>
/// Respawn point. Entering its trigger makes it the player's last spawn point and saves its id, so
/// GameManager activates it again on the next load.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
    // Given by GameManager.InitCheckPoints in FindObjectsOfType order; -1 until then.
    public int id = -1;

    public void Activate()
    {
        Player.Instance.lastSpawnPoint = transform;
        SaveManager.SetCurrentSpawnPoint(id);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Before GameManager has numbered the points, an entry would overwrite the saved spawn
        // point before it is restored.
        if (id < 0) return;

        if (other.tag == Tags.Player)
        {
            Activate();
        }
    }
}
