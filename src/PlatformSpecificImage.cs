/*
 * On enable, picks the validate or cancel sprite from TouchManager's arrays for the current input
 * mode: index 1 for mouse, 2 for joystick, and 0 otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlatformSpecificImage : MonoBehaviour
{
    public Type type;

    public enum Type { Validate, Cancel };

    void OnEnable()
    {
        // If TouchManager has no instance yet, the image keeps whatever sprite it already had.
        if (TouchManager.Instance == null) return;

        Sprite[] sprites;

        if (type == Type.Cancel)
        {
            sprites = TouchManager.Instance.platformSpecificSprites_Close;
        }
        else
        {
            sprites = TouchManager.Instance.platformSpecificSprites_Validate;
        }


        Image image = GetComponent<Image>();

        // Index 0 is the fallback for any mode not handled below. The mouse and joystick cases
        // need arrays with at least 3 entries.
        image.sprite = sprites[0];

        switch (TouchManager.GetCurrentMode())
        {
            case TouchManager.Mode.Mouse:
                image.sprite = sprites[1];
                break;
            case TouchManager.Mode.Joystick:
                image.sprite = sprites[2];
                break;
            default:
                break;
        }
    }
}
