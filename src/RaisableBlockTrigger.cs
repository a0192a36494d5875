/*
 * Tells the nearest parent RaisableBlock when an object tagged as the player enters or leaves this
 * trigger. RaisableBlock moves this trigger to sit above its top.
 */
using UnityEngine;

public class RaisableBlockTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == Tags.Player)
        {
            GetComponentInParent<RaisableBlock>().playerIsInside = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == Tags.Player)
        {
            GetComponentInParent<RaisableBlock>().playerIsInside = false;
        }
    }
}
