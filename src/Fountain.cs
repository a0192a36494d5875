/*
 * Drives a fountain activable that, once activated, grows a reveal effect and sends a stream of
 * trail objects along waypoint paths. Paths are read at Start from the descendants of each path
 * parent. currentPath exposes the selected path, and ChangePath steps to the next one. Spawned
 * trails read currentPath every frame, so changing the path also redirects trails that are already
 * moving.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class Fountain : Activable
{
    
    [Header("Fountain Params")]
    public List<Vector3[]> paths = new List<Vector3[]>();
    public Transform[] pathParents;
    public int pathIndex;
    public bool active;
    public float maxRevealScale = 10;
    public RevealSource revealSource;
    public float revealDuration = 1;

    public Transform targetCoffeeStain;
    public GameObject pencilObj;

    public AudioClip activationClip;

    [Header("Trail")]
    public int trailMaxAmount = 4;
    public int trailCurrentAmount = 0;
    public float trailRate = 2;
    public float trailTimer;

    public GameObject trailPrefab;

    public override void Start()
    {
        base.Start();
        LoadPaths();
    }

    void LoadPaths()
    {
        foreach (var item in pathParents)
        {
            // Index 0 of GetComponentsInChildren is the parent itself, so each path holds one
            // point per descendant.
            Transform[] children = item.GetComponentsInChildren<Transform>();
            Vector3[] _path = new Vector3[children.Length - 1];
            for (int i = 0; i < _path.Length; i++)
            {
                _path[i] = children[i + 1].position;
            }
            paths.Add(_path);
        }
    }

    public void ChangePath()
    {
        // Stays on the last path once it is reached, so currentPath never indexes past the list.
        if (pathIndex + 1 == paths.Count)
        {
            return;
        }
        pathIndex++;
    }
   
    
   
    public Vector3[] currentPath { get => paths[pathIndex]; }


    public override void Update()
    {
        base.Update();
        if (active)
        {
          
        }
    }

    public override void OnDrawGizmos()
    {
        base.OnDrawGizmos();
        int index = 0;
        foreach (var item in pathParents)
        {
            Transform[] children = item.GetComponentsInChildren<Transform>();

            Gizmos.color = Color.Lerp(Color.green, Color.black, (float)index / pathParents.Length);

            // Lines are drawn only for parents with at least three descendants, that is, at least
            // three waypoints.
            if (children.Length > 3)
            {
                for (int i = 1; i < children.Length - 1; i++)
                {
                    Gizmos.DrawLine(children[i].position, children[i + 1].position);
                }
            }
            index++;
        }
    }

    void CreateTrail()
    {
        var obj = Instantiate(trailPrefab, transform);
        // Every trail starts at the first point of the first path, whichever path is current.
        obj.transform.position = paths[0][0];
        obj.GetComponent<FountainTrail>().fountain = this;
        if (targetCoffeeStain!= null)
        {
            Debug.Log("setting fountain trail");
            obj.GetComponent<FountainTrail>().targetCoffeeStain = targetCoffeeStain;
        }
        trailCurrentAmount++;
        // Re-schedules itself every trailRate seconds; with the defaults of 4 and 2, trails appear
        // 0, 2, 4 and 6 seconds after activation.
        if (trailCurrentAmount < trailMaxAmount)
        {
            Invoke("CreateTrail", trailRate);
        }
    }

    public override void Activate()
    {
        base.Activate();
        active = true;
        revealSource.gameObject.SetActive(true);
        revealSource.transform.DOScale(maxRevealScale, revealDuration);
        revealSource.growing = true;

        _audioSource.clip = activationClip;
        _audioSource.Play();
        CreateTrail();
        // ActivateDelay runs when the scale tween ends; it marks the reveal as no longer growing
        // and hides the pencil.
        Invoke("ActivateDelay", revealDuration);
    }

    void ActivateDelay()
    {
        revealSource.growing = false;
        pencilObj.SetActive(false);
    }
}
