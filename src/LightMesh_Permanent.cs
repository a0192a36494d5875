/*
 * Keeps a light strip visible while a puzzle trigger is current. Each frame it sends the player
 * position and a fixed reveal distance, sweeps the anchors, then rebuilds the mesh from the new
 * vertices.
 */
using DG.Tweening;
using UnityEngine;

public class LightMesh_Permanent : LightMesh
{
    public static LightMesh_Permanent Instance;

    public float permanentShaderDistance = 20f;

    private void Awake()
    {
        Instance = this;
    }

    public override void Update()
    {
        if (LightPuzzleTrigger.currentLightPuzzleTrigger == null)
        {
            return;
        }

        UpdatePlayerPos();
        UpdateShaderDistance(permanentShaderDistance);

        base.Update();

        UpdateMesh();
    }
}
