/*
 * Starts the parent MirrorGrid's puzzle when the player enters, or when Trigger is called
 * directly.
 */
using UnityEngine;

public class MirrorGridTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == Tags.Player)
        {
            Trigger();
        }
    }

    public void Trigger()
    {
        GetComponentInParent<MirrorGrid>().StartMirror();
    }
}
