using UnityEngine;

/// <summary>
/// Base of the objects that react to the player entering and leaving their trigger.
/// </summary>
public class Triggerable : MonoBehaviour
{
    public virtual void TriggerStart()
    {
    }

    public virtual void TriggerExit()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == Tags.Player)
        {
            TriggerStart();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == Tags.Player)
        {
            TriggerExit();
        }
    }
}
