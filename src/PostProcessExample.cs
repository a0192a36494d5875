/*
 * Runs a full-screen pass through the assigned material on every rendered frame, also in the
 * editor; without a material the component disables itself in Awake.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class PostProcessExample : MonoBehaviour
{
    public Material PostProcessMat;

    void Awake()
    {
        if (PostProcessMat == null)
        {
            enabled = false;
            return;
        }

        //In editor, preview effect on material
        PostProcessMat.mainTexture = PostProcessMat.mainTexture;
    }

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        //Do main postprocess :)
        Graphics.Blit(src, dest, PostProcessMat);
    }
}
