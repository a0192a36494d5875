using UnityEngine;

/// <summary>
/// Mesh that dissolves in while DissolveManager.showRevealables is set and dissolves out
/// otherwise. Registered with the manager while enabled; the manager calls UpdateBehavior each
/// frame.
/// </summary>
public class DissolveMesh : MonoBehaviour
{
    // Share of the dissolve done per second.
    public float dissolveSpeed = 1f;

    // 0 fully shown, 1 fully dissolved.
    private float dissolve = 1f;
    private Material material;

    private void Awake()
    {
        material = GetComponent<Renderer>().material;
    }

    private void OnEnable()
    {
        Register();
    }

    /// <summary>
    /// Registers again in case the manager's Awake ran after this OnEnable, and starts at the
    /// current state without a transition.
    /// </summary>
    private void Start()
    {
        Register();
        dissolve = TargetDissolve();
        material.SetFloat("_Dissolve", dissolve);
    }

    private void OnDisable()
    {
        if (DissolveManager.Instance != null)
        {
            DissolveManager.Instance.RemoveMesh(this);
        }
    }

    void Register()
    {
        if (DissolveManager.Instance != null && !DissolveManager.Instance.dissolveMeshes.Contains(this))
        {
            DissolveManager.Instance.AddMesh(this);
        }
    }

    float TargetDissolve()
    {
        return DissolveManager.Instance.showRevealables ? 0f : 1f;
    }

    public void UpdateBehavior()
    {
        dissolve = Mathf.MoveTowards(dissolve, TargetDissolve(), dissolveSpeed * Time.deltaTime);
        material.SetFloat("_Dissolve", dissolve);
    }
}
