/*
 * Forwards the player entering and leaving this trigger to the linked fan and ignores every other
 * collider.
 */
using UnityEngine;

public class Fan_Trigger : MonoBehaviour
{
    public Fan targetFan;
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == Tags.Player)
        {
            targetFan.PlayerEnter();
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == Tags.Player)
        {
            targetFan.PlayerExit();
        }
    }
}
