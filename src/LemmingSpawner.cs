/*
 * Pre-creates a fixed pool of walkers and releases them one at a time while its trigger is active.
 * All maxAmount objects are created inactive at Start and queued in lemmings_ToCreate. Update
 * takes the front one every spawnRate seconds, and walkers requeue themselves once their fade
 * ends. Leaving the trigger stops releases and fades every active walker, which sends each back to
 * the queue.
 */
using System.Collections.Generic;
using UnityEngine;

public class LemmingSpawner : Triggerable
{
    [Header("Fréquence de Spawn")]
    public float spawnRate = 1f;

    private float timer;

    public int maxAmount = 30;
    public int currAmount;

    public List<GameObject> lemmings_ToCreate = new List<GameObject>();

    [Header("Params")]
    public GameObject prefab;

    bool spawning = false;

    private Lemming[] lemmings;

    private void Start()
    {
        SpawnLemmings();
    }

    public override void TriggerStart()
    {
        base.TriggerStart();

        // A repeated start while already spawning keeps the current timer.
        if (spawning)
        {
            return;
        }

        spawning = true;
        timer = 0f;

    }

    private void Update()
    {
        if (spawning)
        {
            if (timer >= spawnRate)
            {
                if (lemmings_ToCreate.Count > 0)
                {
                    GameObject obj = lemmings_ToCreate[0];
                    obj.transform.position = transform.position;
                    obj.transform.forward = transform.forward;

                    // Spawn runs before SetActive, so the material and walk delay are reset before
                    // the walker's OnEnable registers it with the manager.
                    obj.GetComponent<Lemming>().Spawn();

                    obj.SetActive(true);

                    lemmings_ToCreate.RemoveAt(0);
                }
                // The timer resets even when the queue is empty, so a returning walker waits at
                // most about one spawnRate interval.
                timer = 0f;
            }

            timer += Time.deltaTime;
        }
    }

    void SpawnLemmings()
    {
        lemmings = new Lemming[maxAmount];

        for (int i = 0; i < maxAmount; i++)
        {
            GameObject obj = Instantiate(prefab, transform);

            Lemming lemming = obj.GetComponent<Lemming>();
            lemming.lemmingSpawner = this;

            lemmings_ToCreate.Add(obj);

            lemmings[i] = lemming;
            obj.SetActive(false);
        }
    }

    public override void TriggerExit()
    {
        base.TriggerExit();
        if (!spawning)
        {
            return;
        }

        spawning = false;

        foreach (var lemming in lemmings)
        {
            if (lemming.gameObject.activeSelf)
            {
                lemming.Fade();
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawCube(transform.position, Vector3.one * 0.25f);
        Gizmos.DrawLine(transform.position, transform.position + transform.forward * 0.5f);
    }
}
