/*
 * A collectible artwork that disables itself if it is already saved; on contact with the player it
 * plays feedback and records the pickup.
 */
using UnityEngine;
using DG.Tweening;
public class ArtWork : MonoBehaviour
{
    public string artWorkName;
    public AudioClip clip;

    bool pickedUp = false;
    public int id;


    public float tweenDuration = 0.4f;
    public float showDelay = 1f;

    // Start is called before the first frame update
    void Start()
    {
        // The title from the current gallery, looked up by id, is the save key; if that title is
        // already saved, the object is disabled.
        artWorkName = ArtWorkLoader.Instance.CurrentGalery().artWorkInfos[id].title;

        if (SaveManager.HasArtwork(artWorkName))
        {

            gameObject.SetActive(false);
        }
    }

    

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == Tags.Player && !pickedUp)
        {
            Trigger();
        }
    }


    void Trigger()
    {
         // pickedUp stops later trigger entries from counting the artwork again.
         pickedUp = true;
 
        Tween.Bounce(transform);
        SoundManager.Instance.PlayUISound(clip);
        GetComponentInChildren<Animator>().SetTrigger("pick up");
        ShowBonusFeedback();

        //update level save
        SaveManager.SetArtworkCountInLevel(SaveManager.GetArtworkCountInLevel() + 1);

        //VICTORY
        if (!SaveManager.HasArtwork(artWorkName))
        {
            // Adds the title only if it is missing, while the per-level count above goes up on
            // every pickup.
            SaveManager.AddArtwork(artWorkName);
        }

    }





    void ShowBonusFeedback()
    {
        // The localized status text is shown in upper case, together with the artwork name.
        string statut = LanguageManager.Instance.GetContent("_ingame_bonus_newArtwork");
        BonusFeedback.Instance.artWorkName = artWorkName;

        BonusFeedback.Instance.SetText(statut.ToUpper());

        BonusFeedback.Instance.Show();
    }


}
