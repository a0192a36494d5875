/*
 * Builds an outline by spawning the manager's prefab as a child, giving it this object's mesh and
 * the manager's material, and scaling it slightly up so it shows around the original; Hide and
 * Show toggle that copy unless disabled is set.
 */
using UnityEngine;

public class Outline : MonoBehaviour
{
    GameObject go;
    public bool disabled;
    public bool uiLayer;
    public float mult = 1.01f;
    // Start is called before the first frame update
    void Start()
    {
        Transform myTransform = transform;
        MeshFilter mf = GetComponent<MeshFilter>();

        go = GameObject.Instantiate(OutlineManager.Instance.outlinePrefab, myTransform);
        var copyTransform = go.transform;
        copyTransform.position = myTransform.position;
        copyTransform.rotation = myTransform.rotation;
        // Local scale is relative to this object, so the default 1.01 makes the copy 1% larger.
        copyTransform.localScale = Vector3.one * mult;

        // UI
        if (uiLayer) go.layer = 5;

        Renderer rendCopy = go.GetComponent<Renderer>();
        MeshFilter mfCopy = go.GetComponent<MeshFilter>();
        mfCopy.sharedMesh = mf.sharedMesh;
        rendCopy.material = OutlineManager.Instance.copyMat;
    }

    public void Hide()
    {
        if (disabled) return;

        if (go != null) go.SetActive(false);
    }

    public void Show()
    {
        if (disabled) return;

        if (go != null) go.SetActive(true);
    }
}
