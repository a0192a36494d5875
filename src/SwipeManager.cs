using UnityEngine;

/// <summary>
/// Turns touch or mouse drags into swipes: onFreeSwipe once per drag as soon as it passes
/// minSwipeDistance, with its screen vector, and onSwipe on release by its main axis.
/// </summary>
public class SwipeManager : MonoBehaviour
{
    public static SwipeManager Instance;

    public enum Direction { Up, Down, Left, Right }

    public delegate void OnSwipe(Direction dir);
    public OnSwipe onSwipe;

    public delegate void OnFreeSwipe(Vector2 dir);
    public OnFreeSwipe onFreeSwipe;

    [Header("In pixels")]
    public float minSwipeDistance = 50f;

    Vector2 startPos;
    bool dragging;
    bool freeSwipeSent;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (TouchManager.GetEnterTouch())
        {
            startPos = Input.mousePosition;
            dragging = true;
            freeSwipeSent = false;
        }

        if (!dragging) return;

        Vector2 delta = (Vector2)Input.mousePosition - startPos;

        if (!freeSwipeSent && delta.magnitude > minSwipeDistance)
        {
            freeSwipeSent = true;
            if (onFreeSwipe != null) onFreeSwipe(delta);
        }

        if (TouchManager.GetExitTouch())
        {
            dragging = false;
            if (delta.magnitude > minSwipeDistance && onSwipe != null)
            {
                if (Mathf.Abs(delta.y) >= Mathf.Abs(delta.x))
                    onSwipe(delta.y > 0 ? Direction.Up : Direction.Down);
                else
                    onSwipe(delta.x > 0 ? Direction.Right : Direction.Left);
            }
        }
    }
}
