/*
 * Holds a static Instance slot and an array of artwork names.
 */
using UnityEngine;

public class ArtWorkDescriptionGroup : MonoBehaviour
{
    public static ArtWorkDescriptionGroup Instance;
    public string[] artWorkNames;
}
