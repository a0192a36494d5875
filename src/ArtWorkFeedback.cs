/*
 * Shows one modal text message in a fading panel, with an optional confirm button that runs a
 * callback supplied by the caller. Display fills in the text and buttons, calls Show to fade the
 * group in, and rebuilds layouts. Hide fades the panel out, and HideDelay deactivates the group
 * half a second later. Keyboard or pad Submit and Cancel reach Confirm and Hide through Update,
 * but only on non-mobile platforms, while visible, and after EnableButtons has run. Callers set
 * onConfirm before Display, and Hide clears it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
public class ArtWorkFeedback : MonoBehaviour
{
    public static ArtWorkFeedback Instance;

    public bool visible;
    private bool enableButtons;
    public GameObject group;
    public Text uiText;
    public Color textColor;

    public GameObject confirmButton_Obj;
    public GameObject returnButton_Obj;

    public OnConfirm onConfirm;

    public CanvasGroup canvasGroup;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        confirmButton_Obj.SetActive(false);
        HideDelay();
    }

    private void Update()
    {
        if (Application.isMobilePlatform)
            return;


        if (visible == false)
            return;

        if (enableButtons == false)
            return;

        if(Input.GetButtonDown("Submit"))
        {
            // Cancelling first keeps at most one Confirm pending, and the tiny delay runs it from
            // Unity's invoke queue rather than inside this input check.
            CancelInvoke("Confirm");
            Invoke("Confirm", 0.001f);
        }

        if (Input.GetButtonDown("Cancel"))
        {
            CancelInvoke("Hide");
            Invoke("Hide", 0.001f);
        }
    }

    public void Show()
    {
        group.SetActive(true);
        // A Hide less than 0.5 s earlier has already scheduled HideDelay. Cancelling it stops the
        // panel from being deactivated right after it reappears.
        CancelInvoke("HideDelay");

        canvasGroup.alpha = 0;
        // Starting from alpha 0 makes every Show fade in fully, even when it interrupts a fade-out
        // in progress.
        canvasGroup.DOFade(1, 0.5f);

        visible = true;
    }

    public void Hide()
    {
        canvasGroup.DOFade(0, 0.5f);

        if (onConfirm != null)
        {
            onConfirm = null;
            confirmButton_Obj.SetActive(false);
        }
        visible = false;
        Invoke("HideDelay", 0.5f);
    }

    public void Confirm()
    {
        if(onConfirm != null)
        {
            onConfirm();
        }
        Hide();
    }

    private void HideDelay()
    {
        group.SetActive(false);
    }

    public delegate void OnConfirm();
    public void Display(string str, bool waitForConfirm)
    {
        // While a message is already up, a new one is dropped rather than replacing it.
        if (visible == true)
            return;

        Show();

        uiText.text = str;

        if (waitForConfirm)
        {
            confirmButton_Obj.SetActive(true);
            returnButton_Obj.SetActive(false);
        }
        else
        {
            returnButton_Obj.SetActive(true);
        }

        // Forces the horizontal and vertical layouts to resize around the new text in this frame
        // instead of at the next layout pass.
        HorizontalLayoutGroup[] horizontalGroups = group.GetComponentsInChildren<HorizontalLayoutGroup>();
        foreach (HorizontalLayoutGroup gr in horizontalGroups)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(gr.GetComponent<RectTransform>());
        }

        VerticalLayoutGroup[] verticalGroups = group.GetComponentsInChildren<VerticalLayoutGroup>();
        foreach (VerticalLayoutGroup gr in verticalGroups)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(gr.GetComponent<RectTransform>());
        }

        // Keyboard input stays ignored for 0.5 s, the same length as the fade-in.
        enableButtons = false;
        CancelInvoke("EnableButtons");
        Invoke("EnableButtons", 0.5f);
    }

    void EnableButtons()
    {
        enableButtons = true;
    }

    public void Display(string str)
    {
        Display(str, false);
    }

    public void Display(ArtWorkInfo artWork)
    {
        string galeryName = LoadingManager.GetDisplayName((int)artWork.galeryType);
        // The hex has no '#' and is in RRGGBBAA order; opaque white gives FFFFFFFF, which goes
        // into the rich-text color tag below.
        string colorName = ColorUtility.ToHtmlStringRGBA(textColor);

        Display(LanguageManager.Instance.GetContent("_menu_artwork_locked") + " <color=#" + colorName + "> " + galeryName + "</color>", false);
    }
}
