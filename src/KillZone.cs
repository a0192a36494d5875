/*
 * Trigger box that hits the player on entry and plays its AudioSource, and stops any MirrorPlayer
 * on every physics step it stays inside.
 */
using UnityEngine;

public class KillZone : MonoBehaviour
{
    AudioSource audioSource;

    public AudioClip[] audioClips;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == Tags.Player)
        {
            // The hit takes the zone's position and forward direction.
            Player.Instance.GetHit(transform.position, transform.forward);
            audioSource.Play();
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if(other.tag == "MirrorPlayer")
        {
            other.GetComponent<MirrorPlayer>().Stop();
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // With this matrix, the unit cube is drawn at the zone's position, rotation and scale.
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
    }
}
