/*
 * A Boids subclass that adds mesh, rotation and position fields; its Start only runs the base
 * setup.
 */
using UnityEngine;

public class GemBoids : Boids
{
    public Transform meshTransform;
    private float lerp;
    public Vector3 rotAxis;
    public Vector3 dirAxis;
    public float rotSpeed = 2;
    private Vector3[] prevPos = new Vector3[2];

    public override void Start()
    {
        base.Start();
    }
}
