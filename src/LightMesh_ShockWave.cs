/*
 * Runs the timed light strip, stepping its grow or shrink phase each frame after the anchor sweep.
 * It keeps a collider in step with the strip: on while shown, off once hiding starts, and given
 * the rebuilt mesh on every UpdateMesh.
 */
using DG.Tweening;
using UnityEngine;

public class LightMesh_ShockWave : LightMesh
{
    public static LightMesh_ShockWave Instance;

    public MeshCollider meshCollider;

    private void Awake()
    {
        Instance = this;
    }

    public override void Update()
    {
        base.Update();

        if (showing)
        {
            ShowShadow_Update();
        }
        else if (hiding)
        {
            HideShadow_Update();
        }
    }

    public override void ShowShadow()
    {
        base.ShowShadow();
        meshCollider.enabled = true;
    }

    public override void HideShadow()
    {
        base.HideShadow();
        meshCollider.enabled = false;

    }

    public override void UpdateMesh()
    {
        base.UpdateMesh();

        meshFilter.mesh.RecalculateBounds();
        meshCollider.sharedMesh = meshFilter.mesh;
    }
}
