/*
 * Registry of DissolveMesh objects kept by AddMesh and RemoveMesh. Each frame, Update calls
 * UpdateBehavior on each one in list order. Because the list is walked with foreach, adding or
 * removing inside UpdateBehavior would throw.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Audio;

public class DissolveManager : MonoBehaviour
{
	public static DissolveManager Instance;

	public List<DissolveMesh> dissolveMeshes = new List<DissolveMesh>();
	public int iteractionIndex;
	public int iteractionAmount = 3;
	public int meshesPerIterations;	
	public float targetScale = 13f;
	public AudioSource audioSource;
	int zoneIndex;
	public bool showRevealables;
	public AudioClip appearClip;
	public AudioClip disappearClip;

	void Awake()
	{
		Instance = this;
	}

    void Start()
    {
	}

	public void AddMesh(DissolveMesh mesh)
	{
		dissolveMeshes.Add(mesh);
	}

	public void RemoveMesh(DissolveMesh mesh)
	{
		dissolveMeshes.Remove(mesh);
	}

	void Update()
	{
		foreach (var item in dissolveMeshes)
		{
			item.UpdateBehavior();
		}
	}
}
