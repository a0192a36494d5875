/*
 * Shows a prompt that opens an artwork description. Show picks the joystick or touch hint group
 * from TouchManager's current mode. While visible is true, pressing ShowArtworks, or calling
 * ShowArtWork directly, locks touch input, hides the prompt and displays the info found for
 * artWorkName. Input is unlocked again when ArtWorkDescription raises onHide.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusFeedback : Displayable
{
    public static BonusFeedback Instance;
    public string artWorkName = "";
    public Text uiText;
    bool showing;

    public GameObject joystickGroup, touchGroup;

    void Awake()
    {
        Instance = this;
    }

    public override void Start()
    {
        base.Start();
        // Subscribes in Start, so ArtWorkDescription.Instance must be set by then.
        ArtWorkDescription.Instance.onHide += HandleOnHide;
    }

    void Update()
    {
        if (visible)
        {
            if (Input.GetButtonDown("ShowArtworks"))
            {
                ShowArtWork();
            }
        }
    }

    public void ShowArtWork()
    {
        TouchManager.Instance.Lock();
        Hide();
        ArtWorkInfo artWorkInfo = ArtWorkLoader.Instance.GetArtworkInfo(artWorkName);

        // When no info is found the description panel still opens, showing the missing name, so
        // its hide event still unlocks input.
        if (artWorkInfo == null)
        {
            Debug.LogError("couldn't find artwork : " + artWorkName);
            ArtWorkDescription.Instance.Show();
            ArtWorkDescription.Instance.description_Text.text = "couldn't find art work : " + artWorkName;
        }
        else
        {
            ArtWorkDescription.Instance.Display(artWorkInfo);
        }
    }

    public override void Show()
    {
        // In debug window mode the prompt is never shown.
        if (ArtWorkLoader.debugWindows) { return; }

        if (TouchManager.GetCurrentMode() == TouchManager.Mode.Joystick)
        {
            joystickGroup.SetActive(true);
            touchGroup.SetActive(false);
        }
        else
        {
            joystickGroup.SetActive(false);
            touchGroup.SetActive(true);
        }

        base.Show();
    }

    public void SetText(string str)
    {
        uiText.text = str;
    }

    void HandleOnHide()
    {
        TouchManager.Instance.Unlock();
        showing = false;
    }
}
