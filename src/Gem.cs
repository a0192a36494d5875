/*
 * A collectible gem whose visuals are driven by a linked GemBoids object. When the player touches
 * it while touch input is unlocked, it plays a pickup sound, disables its collider, counts toward
 * the saved gem total once and is handed to GemManager. The other methods move, show, hide or
 * retarget the boid.
 */
using UnityEngine;

public class Gem : MonoBehaviour
{
    AudioSource _source;
    BoxCollider _boxCollider;
    public GemBoids gemBoid;
    public float idleDistance = 0.1f;
    public bool addedToGemCount;
    public Transform boidCenter;
    public int id;
    void Start()
    {
        _boxCollider = GetComponent<BoxCollider>();
        _source = GetComponentInChildren<AudioSource>();

        // A gem already picked up (restored from the save to the player or to an activable) stays
        // where it was given.
        if (addedToGemCount)
        {
            _boxCollider.enabled = false;
            return;
        }
        EnablePickUp();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == Tags.Player)
        {
            if (TouchManager.Instance.locked == false)
            {
                // Cancelling any pending delayed PickUp keeps the gem from being collected twice.
                CancelInvoke("PickUp");
                PickUp();
            }
        }
    }

 


    public void Drop(Vector3 p)
    {
        SetNewTarget(boidCenter, boidCenter);
    }

    public void SetNewTarget(Transform center, Transform rotationCenter)
    {
        gemBoid.SetCenter(center, rotationCenter);
    }

    public void PickUp()
    {
        PlaySound();
        DisablePickUp();

        // addedToGemCount guards the saved total, so a gem that is picked up again after being
        // dropped is not counted twice.
        if (addedToGemCount == false)
        {
            SaveManager.SetPickedUpGems(SaveManager.GetPickedUpGems()+1);
        }
        addedToGemCount = true;

        GemManager.Instance.AddGem(this);
    }


    void PlaySound()
    {
        // Picks a random clip from the first sound set; Random.Range with int bounds excludes the
        // upper one, so every index is valid.
        SoundManager.Instance.gem_AudioSource.clip = SoundManager.Instance.sounds[0].clips[Random.Range(0, SoundManager.Instance.sounds[0].clips.Length)];
        SoundManager.Instance.gem_AudioSource.Play();
    }

    public void DisablePickUp()
    {
        if (_boxCollider != null)
        {
            _boxCollider.enabled = false;
        }
        gemBoid.RandomizeValues();
    }

    public void EnablePickUp()
    {
        _boxCollider.enabled = true;
        gemBoid.ExitTrail();
        gemBoid.SetDistance(idleDistance);
    }

    public void Show()
    {
        CancelInvoke("Hide");
        gemBoid.Show();
    }

    /// <summary>
    /// Schedules the parameterless Hide after delay seconds and replaces any earlier pending call;
    /// Show cancels it.
    /// </summary>
    public void Hide(float delay)
    {
        CancelInvoke("Hide");
        Invoke("Hide", delay);
    }
    public void Hide()
    {
        gemBoid.Hide();
    }
    public void Destroy()
    {
        gemBoid.Destroy();

        gameObject.SetActive(false);
    }


    public void Warp(Vector3 p)
    {
        transform.position = p;
        gemBoid.SetPosition(p);
    }

    public void SetPosition(Vector3 p)
    {
      
    }





}
