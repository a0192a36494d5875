/*
 * A serializable group of artworks with a sprite; GetArtWorkCount counts how many of its artworks
 * have their title recorded by the save system.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Galery
{
    public Sprite sprite;
    public List<ArtWorkInfo> artWorkInfos = new List<ArtWorkInfo>();

    /// <summary>
    /// Recomputed on every read by querying the save once per artwork.
    /// </summary>
    public int GetArtWorkCount
    {
        get
        {
            int count = 0;
            foreach (var item in artWorkInfos)
            {
                if (SaveManager.HasArtwork(item.title))
                {
                    count++;
                }
            }
            return count;
        }
    }

    public enum Type
    {
        CouleurFonction,
        CouleurSysteme,
        CouleurSociale,
        CouleurEmotion,
        CouleurMystique,
        LumierePhysique,
        LumierePerception,
    }
}
