/*
 * Steps every registered walker once per frame through UpdateBehavior, and supplies the pool
 * materials and random body meshes. Walkers add and remove themselves from OnEnable and OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;

public class LemmingManager : MonoBehaviour
{
    public static LemmingManager Instance;

    public GameObject[] lemming_Meshes;

    public Material fadeMat;
    public Material initMat;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {

    }

    private void Update()
    {
        foreach (var lemming in lemmings)
        {
            lemming.UpdateBehavior();
        }
    }

    public void AddLemming(Lemming lemming)
    {
        lemmings.Add(lemming);
    }

    public void RemoveLemming(Lemming lemming)
    {
        lemmings.Remove(lemming);
    }

    public GameObject GetRandomMesh()
    {
        // The int overload excludes the upper bound, so any index from 0 to Length - 1 can be
        // picked.
        return lemming_Meshes[Random.Range(0, lemming_Meshes.Length)];
    }

    public List<Lemming> lemmings = new List<Lemming>();
}
