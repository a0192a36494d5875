/*
 * A PositionSwitcher variant. Before the base Start, it uses the second MeshRenderer found as
 * `targetRenderer`. After 0.1 s, it moves the outline from the first renderer onto all the others.
 * `correctIndex` only colours the gizmos: that anchor is drawn green and the rest red.
 */
using UnityEngine;

public class PositionSwitcher_ShadowArt : PositionSwitcher
{
    public int correctIndex;

    public override void Start()
    {
        MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();

        if (renderers.Length > 1)
        {
            targetRenderer = renderers[1];
        }

        base.Start();

        // The outline swap waits 0.1 s after Start.
        Invoke("StartDelay", 0.1f);
    }

    void StartDelay()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();

        if (renderers.Length > 1)
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                // The first renderer found must already carry an Outline, which is disabled and
                // hidden. Every later renderer gets a new Outline.
                if (i == 0)
                {
                    renderers[i].GetComponent<Outline>().disabled = true;
                    renderers[i].GetComponent<Outline>().Hide();
                }
                else
                {
                    renderers[i].gameObject.AddComponent<Outline>();
                }
            }
        }
    }

    public override void Update()
    {
        base.Update();
    }


    public override void OnDrawGizmos()
    {
        base.OnDrawGizmos();
        Transform[] all = GetAnchors(blocker_AnchorParent);

        for (int i = 0; i < all.Length; i++)
        {
            if(i == correctIndex)
            {
                Gizmos.color = Color.green;
            }
            else
            {
                Gizmos.color = Color.red;
            }

            Gizmos.matrix = all[i].localToWorldMatrix;
            Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
        }
    }
}
