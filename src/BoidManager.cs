/*
 * Drives every registered Boids each frame by calling UpdateBoids in list order, starting 0.01 s
 * after Start. Boids register and unregister through AddBoid and RemoveBoid.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoidManager : MonoBehaviour
{
    public static BoidManager Instance;
    public List<Boids> boids_List = new List<Boids>();
    public Boids[] boids;

    bool updateBoid;
    bool changedList;

    private void Awake()
    {
        Instance = this;   
    }
    // Start is called before the first frame update
    void Start()
    {
        Invoke("StartDelay", 0.01f);
    }

    void StartDelay()
    {
        // boids is a snapshot taken once. Update walks boids_List, so later adds and removes
        // change what gets updated but not this array.
        boids = boids_List.ToArray();
        updateBoid = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (updateBoid == true)
        {
            // Adding or removing a boid from inside UpdateBoids would modify the list during
            // enumeration and throw.
            foreach (Boids boid in boids_List)
            {
                boid.UpdateBoids();
            }
        }
    }

    public void AddBoid(Boids boid)
    {
        boids_List.Add(boid);
    }

    public void RemoveBoid(Boids boid)
    {
        boids_List.Remove(boid);
    }
}
