using UnityEngine;

/// <summary>
/// Marker of the player's destination: MoveTo places it, its sprite shows while the player walks
/// and hides on arrival.
/// </summary>
public class WayPoint : MonoBehaviour
{
    public static WayPoint Instance;

    public SpriteRenderer spriteRenderer;

    private Transform _transform;
    public Transform GetTransform { get => _transform; }

    private void Awake()
    {
        Instance = this;
        _transform = GetComponent<Transform>();
    }

    public void SetPos(Vector3 p)
    {
        _transform.position = p;
    }

    /// <summary>
    /// Player calls this every frame while walking, and sets the colour itself (white, or red when
    /// blocked), so only the renderer is switched here.
    /// </summary>
    public void Show()
    {
        spriteRenderer.enabled = true;
    }

    public void Hide()
    {
        spriteRenderer.enabled = false;
    }
}
