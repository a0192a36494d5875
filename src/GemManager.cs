/*
 * Restores and tracks the gems the player carries. Start delays LoadGems, which reads each scene
 * gem's saved state from PlayerPrefs and then leaves the gem in place, destroys it, or replaces it
 * with a fresh prefab gem placed at the player or at a saved Activable. AddGem puts a gem into the
 * gems list and onto the player's boid trail and records it with SaveManager. LoseGemCoroutine
 * empties that list one gem at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class GemManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it can only be used from then on; with several GemManagers, the last one to
    /// wake is kept.
    /// </summary>
    public static GemManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Gems following the player; LoseGemCoroutine drops them from index 0 first.
    /// </summary>
    public List<Gem> gems = new List<Gem>();
    public LayerMask loseGemsLayerMask;
    public GameObject gemPrefab;

    public float gem_MaxDistanceToCenter = 3;
    public float gem_TimeBetweenGems = 0.2f;
    public float removeDelay = 1.5f;

    /// <summary>
    /// True from Start until LoadGems reaches its end.
    /// </summary>
    public bool loading = false;
    void Start()
    {
        loading = true;
        // Invoke runs LoadGems on a later frame, after the Start calls of objects loaded with the
        // scene.
        Invoke("LoadGems", 0.1f);
    }

    public void LoadGems()
    {

        var activables = (FindObjectsOfType(typeof(Activable)) as Activable[]).ToList();
        var sceneGems = FindObjectsOfType(typeof(Gem)) as Gem[];
        var sceneGemList = sceneGems.ToList();
        SaveManager.SetMaxGemsInLevel(sceneGems.Length);
        // Scene gem ids must run 0 to n-1. The loop ends at the scene gem count and never passes
        // SaveManager.maxIds.
        for (int i = 0; i < SaveManager.maxIds; i++)
        {
            var key = "gem_" + i;



            if (i >= sceneGems.Length)
                break;

            // If id i has no scene gem, the break stops the whole loop, so later ids keep their
            // scene state.
            Gem gem = sceneGemList.Find(x => x.id == i);
            if(gem == null)
            {
                Debug.LogError("gem : " + i + " doesn't exist") ;
                break;
            }


            // With no saved key the default "idle" leaves the scene gem as it is; "picked up" and
            // "removed" are fixed words, and any other value is read as an Activable id.
            if (PlayerPrefs.GetString(key, "idle") == "picked up")
            {
                // The scene gem is replaced by a fresh prefab gem that keeps the same id and is
                // marked as already counted.
                var newGem = Instance.NewGem();
                gem.Destroy();

                newGem.transform.position = Player.Instance.GetTransform.position;
                newGem.id = i;
                newGem.addedToGemCount = true;
                newGem.PickUp();
            }
            else if (PlayerPrefs.GetString(key, "idle") == "removed")
            {
                gem.Destroy();
            }
            else if (PlayerPrefs.GetString(key, "idle") != "idle")
            {
                // int.Parse throws on text that isn't an integer, which ends the load at this id.
                int activable_ID = int.Parse(PlayerPrefs.GetString(key, "idle"));
                Debug.Log("gem belongs to activable : " + activable_ID);

                var newGem = Instance.NewGem();
                gem.Destroy();

                var activable = activables.Find(x => x.id == activable_ID);
                if (activable == null)
                {
                    Debug.Log("save activable : " + activable_ID + " doens't exist");
                    break;
                }

                newGem.transform.position = activable.transform.position;
                newGem.id = i;
                newGem.addedToGemCount = true;

                // This rebuilt gem is handed to the Activable rather than to the player.
                activable.AddGem(newGem);
            }
        }

        foreach (var gem in gems)
        {
            // Every gem already in the list jumps to the player's position.
            gem.Warp(Player.Instance.GetTransform.position);
        }
        loading = false;
    }

    public void AddGem(Gem gem)
    {
        // The gem first targets the player's boid center and follows the boid trail; its id is
        // then saved as held by the player.
        gem.SetNewTarget(Player.Instance.boids.center, Player.Instance.boids.rotationCenter);
        gems.Add(gem);
        gem.gemBoid.FollowTrail(Player.Instance.boids);

        SaveManager.SetGemToPlayer(gem.id);
    }

    public void RemoveGem(Gem gem)
    {
        gems.Remove(gem);
    }

    public IEnumerator LoseGemCoroutine(Vector3 hitOrigin)
    {
        // One gem leaves per gem_TimeBetweenGems: with 5 gems and 0.2 s, the list is empty after
        // about 1 s.
        while (Instance.gems.Count > 0)
        {
            // Each horizontal axis falls in [-1, 1] and is scaled by gem_MaxDistanceToCenter;
            // Gem.Drop takes this offset but sends the gem back to its own boid center.
            var randomOffset = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f));
            gems[0].Drop(randomOffset * gem_MaxDistanceToCenter);

            yield return new WaitForSeconds(gem_TimeBetweenGems);

            // The gem becomes collectable again only after the wait, and removing it moves the
            // next gem to index 0.
            gems[0].EnablePickUp();
            RemoveGem(gems[0]);
        }

        yield return new WaitForEndOfFrame();

    }

    public Gem NewGem()
    {
        // gemPrefab must carry a Gem component, or GetComponent returns null and Init throws.
        var newGem = Instantiate(gemPrefab).GetComponent<Gem>();
        newGem.gemBoid.Init();
        return newGem;
    }


}
