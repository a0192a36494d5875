/*
 * Acts as the single highlight for the selected blocker. Select moves it to a position, stores the
 * neighbours and draws white lines that fade to transparent toward them. Deselect hides the mesh
 * and both lines, and Start calls Deselect so it begins hidden.
 */
using UnityEngine;

public class BlockerFeedback_Select : BlockerFeedback
{
    public static BlockerFeedback_Select Instance;
    Transform _transform;

    public GameObject mesh_Group;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        _transform = transform;
        Deselect();
    }

    public void Select(Vector3 pos, Transform _nextBlocker, Transform _prevBlocker)
    {
        mesh_Group.SetActive(true);
        _transform.position = pos;

        nextBlocker = _nextBlocker;
        prevBlocker = _prevBlocker;

        UpdateLines(pos);
        SetLinesColors(Color.white);

        // Sorting order 1 draws these lines above renderers left at order 0 in the same sorting
        // layer.
        lineRenderer1.sortingOrder = 1;
        lineRenderer2.sortingOrder = 1;

    }

    public void Deselect()
    {
        mesh_Group.SetActive(false);

        lineRenderer1.enabled = false;
        lineRenderer2.enabled = false;
    }

    void SetLinesColors(Color c)
    {
        lineRenderer1.startColor = c;
        lineRenderer1.endColor = Color.clear;

        lineRenderer2.startColor = c;
        lineRenderer2.endColor = Color.clear;
    }
}
