/*
 * Door that opens either on a color or on a count of note shapes. With noteShapeToOpen at 0 it
 * follows ColorManager's color changes, open while the current color matches colorType and closed
 * otherwise. With any other value it starts closed and opens only through CheckNoteShape. Opening
 * disables the blocking collider and sets the animator's opened flag.
 */
using UnityEngine;

public class ColorActivable : MonoBehaviour
{
    [Header("Le temps de déplacement de l'objet")]
    public float tweenDuration = 0.7f;
    [Header("La couleur qui va activer l'objet")]
    public ColorManager.ColorType colorType;
    public Transform door;
    public bool canBeTriggered;
    bool triggered;
    public int noteShapeCount;
    public int noteShapeToOpen;

    public Animator animator;
    public BoxCollider boxCollider;

	public AudioClip clip;

    void Start()
    {
        if (noteShapeToOpen == 0)
        {
            ColorManager.Instance.onColorChange += HandleOnColorChange;
            // Applies the current color at once instead of waiting for the next change.
            HandleOnColorChange(ColorManager.Instance.currentColorType);
        }
        else
        {
            Close();
        }

        UpdateVisual();
    }

    void UpdateVisual()
    {
        Renderer[] ms = door.GetComponentsInChildren<Renderer>();

        foreach (Renderer m in ms)
        {
            m.material.color = ColorManager.Instance.GetColor(colorType);
        }
    }

    void HandleOnColorChange(ColorManager.ColorType _colorType)
    {
        if(triggered) { return; }

        if (colorType == _colorType)
        {
            Open();
        }
        else
        {
            Close();
        }
    }

	void Open()
    {
        boxCollider.enabled = false;
        animator.SetBool("opened", true);
    }

    void Close()
    {
        boxCollider.enabled = true;
        animator.SetBool("opened", false);
    }

    public void CheckNoteShape()
    {
        if(triggered) { return; }

        // noteShapeCount is a public field; this class only compares it with the target.
        if(noteShapeCount == noteShapeToOpen)
        {
            Open();

			SoundManager.Instance.PlaySound(clip);

            ColorManager.Instance.OpenLastDoor();

            // Setting triggered keeps the door open: later color changes and checks return early.
            triggered = true;
        }
    }
}
