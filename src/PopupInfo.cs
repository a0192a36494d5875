/*
 * Shows a single on-screen popup with text and icons while touch input is locked. Display fades
 * the group in, locks TouchManager and may schedule Hide; Hide fades the group out, and HideDelay
 * then deactivates it and unlocks input. Cancel or Submit closes a showing popup early, and
 * SetImages picks the icon set that matches the current input mode.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupInfo : MonoBehaviour
{
    public static PopupInfo Instance;
    public enum BackGroundType
    {
        Blue,
        Red
    }

    public enum IconType
    {
        Cross,
        Gems,
        Gems_Bonus,
        Gems_NotEnought,
        Hold,
        Scroll,
        Tap,
        DoubleTap,
        DragLeft,
        DragRight,
        DragUpDown
    }

    public float tweenTime = 1f;

    private Transform _target;

    public RectTransform rectTransform;
    public Text uiText;
    private bool displaying = false;
    public GameObject group;

    public Sprite[] iconSprites;
    public Sprite[] iconSprites_Desktop;
    public Sprite[] iconSprites_Joystick;
    public Sprite[] backgroundSprites;

    public float minX, maxX;
    public float minY, maxY;

    public AudioSource audioSource;
    public Image iconImage;
    public Image backgroundImage;
    private CanvasGroup canvasGroup;

    private void Awake()
    {
        // Whichever instance wakes last becomes the shared Instance.
        Instance = this;
    }

    private void Start()
    {
        group.SetActive(false);
        canvasGroup = GetComponentInChildren<CanvasGroup>();
        
    }

    private void Update()
    {
        if (displaying)
        {
            if (Input.GetButtonDown("Cancel") || Input.GetButtonDown("Submit"))
            {
                Hide();
            }
        }
    }

    private void Show()
    {
        group.SetActive(true);
        // Stops a pending deactivation, so a popup reopened during its fade-out stays visible.
        CancelInvoke("HideDelay");
    }

    public void Hide()
    {
        // Returns early so that repeated calls during a fade do not schedule extra HideDelay
        // calls.
        if (!displaying) return;

        displaying = false;

        canvasGroup.DOFade(0f, tweenTime);

        Invoke("HideDelay", tweenTime);
    }

    private void HideDelay()
    {
        group.SetActive(false);
        TouchManager.Instance.Unlock();
    }

    public void SetImages(IconType iconType, BackGroundType backGroundType)
    {
        
        // The sprite arrays are indexed by enum order, so they must follow Blue, Red and the
        // eleven IconType values in their declared order.
        backgroundImage.sprite = backgroundSprites[(int)backGroundType];
        switch(TouchManager.GetCurrentMode())
        {
            case TouchManager.Mode.Touch:
                iconImage.sprite = iconSprites[(int)iconType];
                break;
            case TouchManager.Mode.Mouse:
                iconImage.sprite = iconSprites_Desktop[(int)iconType];
                break;
            case TouchManager.Mode.Joystick:
                iconImage.sprite = iconSprites_Joystick[(int)iconType];
                break;
        }
        
    }


    public void Display(string content, Transform target, float duration)
    {

        // When the debug windows flag is set, nothing below runs, so input is not locked and no
        // popup appears.
        if (ArtWorkLoader.debugWindows)
        {
            return;
        }

        Show();

        canvasGroup.alpha = 0f;
        canvasGroup.DOFade(1f, tweenTime);


        _target = target;
        TouchManager.Instance.Lock();
        displaying = true;
        audioSource.Play();

        uiText.text = content;

        Tween.Bounce(transform);

        // Forces the layout groups to resize to fit the new text right away instead of on the next
        // layout pass.
        foreach (HorizontalLayoutGroup hLayout in group.GetComponentsInChildren<HorizontalLayoutGroup>())
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(hLayout.GetComponent<RectTransform>());
        }
        foreach (VerticalLayoutGroup vLayout in group.GetComponentsInChildren<VerticalLayoutGroup>())
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(vLayout.GetComponent<RectTransform>());
        }

        // Any earlier timer is cancelled. A zero or negative duration keeps the popup until input
        // closes it; a positive one sets a new timer.
        CancelInvoke("Hide");
        if (duration > 0f)
        {
            Invoke("Hide", duration);
        }
    }
}
