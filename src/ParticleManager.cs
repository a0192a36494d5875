/*
 * Spawns particleAmount particle prefabs at startTransform on Start, each orbiting startTransform.
 * It then relays hide, show, wave, position and target calls to every particle it created.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
    public int particleAmount = 500;
    public List<Particle> particles = new List<Particle>();

    public GameObject particlePrefab;

    public Transform startTransform;

    void Start()
    {
        for (int i = 0; i < particleAmount; i++)
        {
            GameObject g = Instantiate(particlePrefab, transform);
            g.transform.position = startTransform.position;
            // The Particle is looked up in the instance's children. The target is set here, before
            // that particle's first Update reads it.
            g.GetComponentInChildren<Particle>().SetParticleTarget(startTransform);

            particles.Add(g.GetComponentInChildren<Particle>());
        }
    }

    public void HideAll()
    {
        foreach (Particle p in particles)
        {
            p.Hide();
        }
    }

    public void WaveAll()
    {
        foreach (Particle p in particles)
        {
            // Every particle gets the same wave amount of 0.75 and delay of 0.25.
            p.Wave(0.75f, 0.25f);
        }
    }

    public void ShowAll()
    {
        foreach (Particle p in particles)
        {
            p.Show();
        }
    }

    public void SetParticlePos(Vector3 p)
    {
        foreach (Particle part in particles)
        {
            part.GetTranform.position = p;
        }
    }

    public void SetParticleTarget(Transform t)
    {
        foreach (Particle part in particles)
        {
            part.SetParticleTarget(t);
        }
    }
}
