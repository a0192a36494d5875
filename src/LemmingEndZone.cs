/*
 * Counts walkers that reach this goal, shows how many are still needed, and fades each counted
 * walker back into its pool. When the count reaches requiredAmount, the zone plays the win clip,
 * shrinks and fades, and destroys itself after one second.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LemmingEndZone : MonoBehaviour
{
    [Header("Le nombre de lemming requis pour gagner")]
    public int requiredAmount = 10;

    public Text uiText;

    public int currentAmount;

    public AudioSource audioSource;

    public AudioClip winClip;

    public LemmingSpawner lemmingSpawner;

    private void Start()
    {
        UpdateUI();
    }

    void UpdateUI()
    {
        // Displays the remaining count: requiredAmount 10 with currentAmount 3 shows "7".
        uiText.text = "" + (requiredAmount - currentAmount);
    }

    private void OnTriggerEnter(Collider other)
    {
        // A walker already fading out is lost and not counted.
        if (other.tag == "Lemming" && !other.GetComponent<Lemming>().fading)
        {
            currentAmount++;
            other.GetComponent<Lemming>().Fade();

            UpdateUI();
            audioSource.Play();

            // Equality makes the win run once, at the arrival that reaches the target.
            if (currentAmount == requiredAmount)
            {
                Win();
            }
        }
    }

    void Win()
    {
        SoundManager.Instance.PlaySound(winClip);
        // Height collapses over the first half second, then the whole scale follows over the next
        // half second.
        transform.DOScaleY(0f, .5f);
        transform.DOScale(0f, .5f).SetDelay(.5f);
        GetComponentInChildren<Text>().DOFade(0f, .2f);
        var renderers = GetComponentsInChildren<Renderer>();
        foreach (var renderer in renderers)
        {
            renderer.material.DOFade(0f, 1f);
        }

        Destroy(gameObject, 1f);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(transform.position, Vector3.one);
        Gizmos.DrawLine(transform.position, transform.position + transform.forward * 0.5f);
    }
}
